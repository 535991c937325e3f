/*
 * Drives the safe-box panel, which has a deposit tab and a withdraw tab switched by two buttons.
 * Start wires the buttons, the tab map and the preset amount items. OpenTab resets the form, and
 * when opening, LoadInfor copies avatar, name, ID and both balances from
 * AppConfig.ClientConfig.UserInfo into the header fields. Amounts are typed or built by tapping
 * presets and are kept as formatted text, which is parsed back by stripping separators before each
 * request. Every request goes through AccountBoxViewScript.Instance, and a withdrawal needs an OTP
 * that is first requested through a confirmation popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CoUp.View;
using View.DialogEx;
using GameProtocol;

namespace BrareVo.Home.AccountBox
{
    public class SafeboxViewScript : MonoBehaviour
    {
        #region Variable

        /// <summary>
        /// Preset amount items. Clicking one adds its value to the amount field of whichever tab is
        /// showing.
        /// </summary>
        public List<SafeboxItemScript> listMoneyValues = new List<SafeboxItemScript>();

        /// <summary>
        /// Maps each tab button to the panel it shows, and OnTabClicked walks it to leave exactly
        /// one panel active. It is filled in Start, so before Start the map is empty and switching
        /// tabs does nothing.
        /// </summary>
        Dictionary<Button, GameObject> listTabs = new Dictionary<Button, GameObject>();

        [SerializeField]
        private Button BtnTabDeposit;

        [SerializeField]
        private Button BtnTabWithdraw;

        [SerializeField]
        private GameObject goTabDeposit;

        [SerializeField]
        private GameObject goTabWithdraw;

        [Header("Deposit")]
        [SerializeField]
        private InputField inputDepositCash;

        [SerializeField]
        private UIButton btnDepositAll;

        [SerializeField]
        private UIButton btnDepositSubmit;

        [SerializeField]
        private UIButton btnDepositCancel;

        [Header("Withdraw")]
        [SerializeField]
        private InputField inputWithdrawCash;

        [SerializeField]
        private InputField inputWithdrawOTP;

        [SerializeField]
        private UIButton btnWithdrawAll;

        [SerializeField]
        private UIButton btnWithdrawGetOTP;

        [SerializeField]
        private UIButton btnWithdrawSubmit;

        [SerializeField]
        private UIButton btnWithdrawCancel;

        public Image imgAvatar;
        public Text txtUsername;
        public Text txtUserId;
        public InputField inputCash;
        public InputField inputSafeCash;

        #endregion

        void Start()
        {
            listTabs = new Dictionary<Button, GameObject>();
            listTabs.Add(BtnTabDeposit, goTabDeposit);
            listTabs.Add(BtnTabWithdraw, goTabWithdraw);

            if (btnDepositAll)
                btnDepositAll.onClick.AddListener(BtnDepositAllClicked);

            if (btnDepositSubmit)
                btnDepositSubmit.onClick.AddListener(BtnDepositSubmitClicked);

            if (btnDepositCancel)
                btnDepositCancel.onClick.AddListener(BtnCancelClicked);

            if (btnWithdrawAll)
                btnWithdrawAll.onClick.AddListener(BtnWithdrawAllCliked);

            if (btnWithdrawGetOTP)
                btnWithdrawGetOTP.onClick.AddListener(BtnWithdrawGetOTPClicked);

            if (btnWithdrawSubmit)
                btnWithdrawSubmit.onClick.AddListener(BtnWithdrawSubmitClicked);

            if (btnWithdrawCancel)
                btnWithdrawCancel.onClick.AddListener(BtnCancelClicked);

            // Every key in listTabs gets a listener that selects that button's tab.
            foreach (Button button in listTabs.Keys)
            {
                button.onClick.AddListener(
                    () =>
                    {
                        OnTabClicked(button);
                    }
                );
            }

            // Preset items report their amount through ItemClickHandler.
            for (int i = 0; i < listMoneyValues.Count; i++)
            {
                listMoneyValues[i].ItemClickHandler = MoneyValuesItemClicked;
            }
        }

        /// <summary>
        /// Passing true refreshes the header from UserInfo. Passing false returns to the deposit
        /// tab, so the next open starts there. Either way all three entry fields are emptied.
        /// </summary>
        public void OpenTab(bool isOpen)
        {
            if (isOpen)
            {
                LoadInfor();
            }
            else
            {
                OnTabClicked(BtnTabDeposit);
            }

            inputDepositCash.text = string.Empty;

            inputWithdrawCash.text = string.Empty;
            inputWithdrawOTP.text = string.Empty;
        }

        #region Loading 
        public void LoadInfor()
        {
            imgAvatar.sprite = BrareVo.Home.View.HomeScript.Instance.SPRITE_USER_AVATAR;
            txtUsername.text = AppConfig.ClientConfig.UserInfo.DISPLAY_NAME;
            txtUserId.text = string.Format("ID: {0}", AppConfig.ClientConfig.UserInfo.USER_ID);
            inputCash.text = Utilites.MoneyHelper.FormatAbsoluteWithoutUnit(AppConfig.ClientConfig.UserInfo.CASH);
            inputSafeCash.text = Utilites.MoneyHelper.FormatAbsoluteWithoutUnit(AppConfig.ClientConfig.UserInfo.CASH_SAFE);

            // Keeps a typed withdrawal within the safe balance. With CASH_SAFE 500000 and
            // "1.000.000" typed, the dots are removed, 1000000 parses and exceeds 500000, so the
            // field is rewritten to the formatted 500000. Text that does not parse is left as is.
            if (!string.IsNullOrEmpty(inputWithdrawCash.text))
            {
                string inputText = inputWithdrawCash.text.Replace(".", string.Empty).Trim();
                long cash = 0;
                if (long.TryParse(inputText, out cash))
                {
                    if (cash > AppConfig.ClientConfig.UserInfo.CASH_SAFE)
                        inputWithdrawCash.text = Utilites.MoneyHelper.FormatAbsoluteWithoutUnit(AppConfig.ClientConfig.UserInfo.CASH_SAFE);
                }
            }
        }
        #endregion Loading

        #region Callback
        private void BtnDepositAllClicked()
        {
            inputDepositCash.text = Utilites.MoneyHelper.FormatAbsoluteWithoutUnit(AppConfig.ClientConfig.UserInfo.CASH);
        }

        /// <summary>
        /// Removes '.' before parsing, so a value shown as 1.000.000 is sent as 1000000. An empty
        /// field shows a dialog and returns, and zero or a negative amount shows another. Only a
        /// positive amount is sent, and the field is then cleared.
        /// </summary>
        private void BtnDepositSubmitClicked()
        {
            string depositAmount = inputDepositCash.text.Replace(".", string.Empty).Trim();

            if (string.IsNullOrEmpty(depositAmount))
            {
                DialogExViewScript.Instance.ShowDialog("Quý khách chưa nhập PELRINIX",
                    null, "popup_tittle_thongbao", "popup_ok_dongy");
                return;
            }

            long cash;
            long.TryParse(depositAmount, out cash);
            
            if (cash > 0)
            {
                if (AccountBoxViewScript.Instance)
                    AccountBoxViewScript.Instance.RequestSubmitDeposit(cash);
                
                inputDepositCash.text = string.Empty;
            }
            else
            {
                DialogExViewScript.Instance.ShowDialog("Số PELRINIX phải lớn hơn 0.",
                    null, "popup_tittle_thongbao", "popup_ok_dongy");
            }
        }

        /// <summary>
        /// Both tabs' cancel buttons use this. It resets to the deposit tab with empty fields, then
        /// asks the account box to close.
        /// </summary>
        private void BtnCancelClicked()
        {
            OpenTab(false);
            if (AccountBoxViewScript.Instance)
                AccountBoxViewScript.Instance.BtnCloseClicked();
        }

        private void BtnWithdrawAllCliked()
        {
            inputWithdrawCash.text = Utilites.MoneyHelper.FormatAbsoluteWithoutUnit(AppConfig.ClientConfig.UserInfo.CASH_SAFE);
        }

        /// <summary>
        /// The player must confirm the OTP fee message, and only the confirm callback requests the
        /// code. An empty string is passed where the phone-linking screen passes the typed number.
        /// </summary>
        private void BtnWithdrawGetOTPClicked()
        {
            DialogExViewScript.Instance.ShowFullPopup(AppConfig.ClientConfig.UserInfo.FEE_OTP_MSG, () =>
            {
                if (AccountBoxViewScript.Instance)
                    AccountBoxViewScript.Instance.RequestGetOTP(string.Empty);
            }, null,
                "popup_tittle_thongbao", "popup_ok_dongy", "popup_cancel_huy");
        }

        /// <summary>
        /// Checks run in order, amount first, then OTP, and the first missing one is shown. A
        /// positive amount is sent with the OTP. Only the OTP field is cleared, so the amount stays
        /// for another try. A non-positive amount is reported by its own dialog rather than through
        /// err.
        /// </summary>
        private void BtnWithdrawSubmitClicked()
        {
            string withdrawAmount = inputWithdrawCash.text.Replace(".", string.Empty).Trim();
            string withdrawOTP = inputWithdrawOTP.text.Trim();

            string err = string.Empty;

            if (string.IsNullOrEmpty(withdrawAmount))
            {
                err = "Quý khách chưa nhập PELRINIX";
            }
            else if (string.IsNullOrEmpty(withdrawOTP))
            {
                err = "Quý khách chưa nhập Mã xác thực";
            }
            else
            {
                // Values that are not numbers go as 0: an amount of 0 is refused here, an OTP of
                // 0 by the server.
                long cash;
                long.TryParse(withdrawAmount, out cash);
                int otp;
                int.TryParse(withdrawOTP, out otp);
                
                if (cash > 0)
                {
                    if (AccountBoxViewScript.Instance)
                        AccountBoxViewScript.Instance.RequestSubmitWithdraw(cash, otp);

                    inputWithdrawOTP.text = string.Empty;
                }
                else
                {
                    DialogExViewScript.Instance.ShowDialog("Số PELRINIX phải lớn hơn 0.",
                        null, "popup_tittle_thongbao", "popup_ok_dongy");
                }
            }

            if (!string.IsNullOrEmpty(err))
            {
                DialogExViewScript.Instance.ShowDialog(err,
                    null, "popup_tittle_thongbao", "popup_ok_dongy");
            }
        }

        /// <summary>
        /// Gives the chosen button the active sprite and shows its panel, and gives every other
        /// button the inactive sprite and hides its panel. The sprites come from
        /// AccountBoxViewScript.Instance, which must exist when this runs.
        /// </summary>
        private void OnTabClicked(Button button)
        {
            foreach (Button b in listTabs.Keys)
            {
                if (b == button)
                {
                    b.GetComponent<Image>().sprite = AccountBoxViewScript.Instance.sprTabActive;
                    listTabs[b].SetActive(true);
                }
                else
                {
                    b.GetComponent<Image>().sprite = AccountBoxViewScript.Instance.sprTabInactive;
                    listTabs[b].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Adds a preset to the amount on whichever tab is visible, judged by the deposit panel's
        /// activeInHierarchy. Both '.' and ',' are stripped before parsing. With "100.000" typed
        /// and a 50000 preset, the field becomes the formatted 150000. An empty field counts as 0,
        /// and a parse failure is logged and leaves the field unchanged.
        /// </summary>
        private void MoneyValuesItemClicked(long cash)
        {
            try
            {
                if (goTabDeposit.activeInHierarchy)
                {
                    string depositCash = inputDepositCash.text.Replace(".", string.Empty).Replace(",", string.Empty).Trim();
                    long currentCash = !string.IsNullOrEmpty(depositCash) ? long.Parse(depositCash) : 0;
                    inputDepositCash.text = Utilites.MoneyHelper.FormatAbsoluteWithoutUnit(currentCash + cash);
                }
                else
                {
                    string withdrawCash = inputWithdrawCash.text.Replace(".", string.Empty).Replace(",", string.Empty).Trim();
                    long currentCash = !string.IsNullOrEmpty(withdrawCash) ? long.Parse(withdrawCash) : 0;
                    inputWithdrawCash.text = Utilites.MoneyHelper.FormatAbsoluteWithoutUnit(currentCash + cash);
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex.ToString());
            }
        }
        #endregion Callback
    }
}
