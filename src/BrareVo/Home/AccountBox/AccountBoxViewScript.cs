/*
 * Drives the account popup. It maps tab buttons to panels and sends string-named requests through
 * its controller. Replies come back through handlers registered with RegisterUpdateEvent, which
 * update the profile, VIP, secure, safebox and history panels and the home screen. Start builds
 * the button-to-panel map before attaching listeners, because each mapped button gets a second
 * listener that switches panels. Child panels reach this script through the static Instance to
 * make their own requests. Showing plays a fade-and-scale tween that ends by opening a tab; hiding
 * plays the reverse and then destroys the popup's object.
 */
using Base.Network;
using Base.Utils;
using Co;
using CoreBase;
using CoUp.View;
using DG.Tweening;
using GameProtocol.ACC;
using GameProtocol.COU;
using GameProtocol.OTP;
using BrareVo.Home.View;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utilites;
using View;
using View.DialogEx;

namespace BrareVo.Home.AccountBox
{
    public class AccountBoxViewScript : PopupScript
    {
        /// <summary>
        /// Set by the first instance to wake and cleared only when that same instance is destroyed,
        /// so a second instance never replaces it. HistoryViewScript and ProfileViewScript call
        /// back through it.
        /// </summary>
        public static AccountBoxViewScript Instance;

        [Header("References")]
        [SerializeField]
        public ProfileViewScript _profile;
        [SerializeField]
        public SecureViewScript _secure;
        [SerializeField]
        public VipViewScript _vip;
        [SerializeField]
        public SafeboxViewScript _safebox;
        [SerializeField]
        public HistoryViewScript _history;

        [Header("Sub Popup")]
        [SerializeField]
        public ChangeAvatarScript _changeAvatar;
        [SerializeField]
        public ChangePasswordScript _changePassword;

        [Header("UI")]
        [SerializeField]
        private GameObject bgHide;
        [SerializeField]
        private Transform container;
        [SerializeField]
        public Sprite sprTabActive;
        [SerializeField]
        public Sprite sprTabInactive;

        [Header("Tab Buttons")]
        [SerializeField]
        private List<Button> listTabButtons;
        [SerializeField]
        private Button BtnTabProfile;
        [SerializeField]
        private Button BtnTabVIP;
        [SerializeField]
        private Button BtnTabSecure;
        [SerializeField]
        private Button BtnTabSafebox;
        [SerializeField]
        private Button BtnTabHistory;
        [SerializeField]
        private Button BtnClose;

        [Header("Tab Container")]
        [SerializeField]
        private List<GameObject> listTabObject;
        [SerializeField]
        private GameObject goTabProfile;
        [SerializeField]
        private GameObject goTabVIP;
        [SerializeField]
        private GameObject goTabSecure;
        [SerializeField]
        private GameObject goTabSafebox;
        [SerializeField]
        private GameObject goTabHistory;

        /// <summary>
        /// Maps each tab button to the panel it shows. It is rebuilt in InitLogicData and read by
        /// OnTabClicked, so only buttons in this map take part in tab switching.
        /// </summary>
        private Dictionary<Button, GameObject> listTabs = new Dictionary<Button, GameObject>();

        /// <summary>
        /// Duration in seconds of both the show and the hide tweens in ShowPopup.
        /// </summary>
        private float TIME_SHOW_UP = 0.3f;

        protected override Interface.IController CreateController()
        {
            return new AccountBoxController(this);
        }

        protected override void DestroyGameScript()
        {
            base.DestroyGameScript();
            // Clears the shared Instance only if it still points here, so destroying a second
            // instance leaves the first one reachable.
            if (Instance == this)
            {
                Instance = null;
            }

            // Pairs with the subscription made in InitGameScriptInAwake, so a destroyed popup
            // stops receiving close events.
            EventManager.Instance.UnSubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, BtnCloseClicked);
        }

        protected override void InitGameScriptInAwake()
        {
            base.InitGameScriptInAwake();
            if (Instance == null)
            {
                Instance = this;
            }

            // Any publisher of CLOSE_FEATURE_POPUP closes this popup by the same path as the close
            // button.
            EventManager.Instance.SubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, BtnCloseClicked);
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();

            // Hides the History button when exchange is off. InitLogicData and AddButtonListeners
            // check the same flag, so a hidden button is neither mapped to a panel nor wired.
            this.BtnTabHistory.gameObject.SetActive(AppConfig.ClientConfig.UserInfo.IS_ACTIVE_EXCHANGE);

            // Must run before AddButtonListeners, which attaches the tab-switch listener to every
            // key in listTabs.
            InitLogicData();
            AddButtonListeners();

            // Each handler registered here gets its values as a params array and casts them by
            // position. The controller must send them in the expected order and with the exact
            // boxed types, or the cast throws.
            RegisterUpdateEvent(ShowErrorDialog);
            RegisterUpdateEvent(ShowMessageAndUpdatePhone);
            RegisterUpdateEvent(Profile_ShowUserInfor);

            // Secure
            RegisterUpdateEvent(Secure_UpdatePhone);

            // Vip
            RegisterUpdateEvent(Vip_UpdateVipInfor);
            RegisterUpdateEvent(Vip_UpdateVipDetails);

            // Safebox
            RegisterUpdateEvent(Safebox_UpdateInfor);

            // History
            RegisterUpdateEvent(History_ShowExchangeHistories);
            RegisterUpdateEvent(History_ShowTransferHistories);
            RegisterUpdateEvent(History_ShowChargingHistories);

            // update UI Home
            RegisterUpdateEvent(Home_UpdateUserInfor);
            RegisterUpdateEvent(Home_UpdateVipInforBottom);
            RegisterUpdateEvent(Home_UpdateUserMoney);

            // changename
            RegisterUpdateEvent(OnUpdateNicknameSuccess);
        }

        private void InitLogicData()
        {
            // Starts from an empty map, so a repeated call cannot throw on Add for a key that is
            // already present.
            listTabs = new Dictionary<Button, GameObject>();
            listTabs.Add(this.BtnTabProfile, this.goTabProfile);
            listTabs.Add(this.BtnTabVIP, this.goTabVIP);
            listTabs.Add(this.BtnTabSecure, this.goTabSecure);
            listTabs.Add(this.BtnTabSafebox, this.goTabSafebox);
            if (AppConfig.ClientConfig.UserInfo.IS_ACTIVE_EXCHANGE)
            {
                listTabs.Add(this.BtnTabHistory, this.goTabHistory);
            }
        }

        private void AddButtonListeners()
        {
            // Unity's bool conversion skips any button that is unassigned or destroyed.
            if (this.BtnClose)
            {
                this.BtnClose.onClick.AddListener(BtnCloseClicked);
            }

            if (this.BtnTabProfile)
            {
                this.BtnTabProfile.onClick.AddListener(BtnTabProfileClicked);
            }

            if (this.BtnTabVIP)
            {
                this.BtnTabVIP.onClick.AddListener(BtnTabVIPClicked);
            }

            if (this.BtnTabSecure)
            {
                this.BtnTabSecure.onClick.AddListener(BtnTabSecureClicked);
            }

            if (this.BtnTabSafebox)
            {
                this.BtnTabSafebox.onClick.AddListener(BtnTabSafeboxClicked);
            }

            if (AppConfig.ClientConfig.UserInfo.IS_ACTIVE_EXCHANGE)
            {
                if (this.BtnTabHistory)
                {
                    this.BtnTabHistory.onClick.AddListener(BtnTabHistoryClicked);
                }
            }

            // These tab-switch listeners are added after the per-button handlers above, so a click
            // runs the button's own handler first and OnTabClicked second. The lambda captures the
            // foreach variable, which C# creates fresh for each iteration.
            foreach (Button button in listTabs.Keys)
            {
                button.onClick.AddListener(
                () => {
                    OnTabClicked(button);
                });
            }
        }

        /// <summary>
        /// Gives the clicked button the active sprite and shows its panel, and gives every other
        /// mapped button the inactive sprite and hides its panel. A button that is not in listTabs
        /// leaves all panels hidden.
        /// </summary>
        private void OnTabClicked(Button button)
        {
            foreach (Button key in listTabs.Keys)
            {
                if (key == button)
                {
                    key.GetComponent<Image>().sprite = sprTabActive;
                    listTabs[key].SetActive(true);
                }
                else
                {
                    key.GetComponent<Image>().sprite = sprTabInactive;
                    listTabs[key].SetActive(false);
                }
            }
        }

        /// <summary>
        /// ShowPopup(false) only starts the closing tween and destroys the object when the tween
        /// ends. The sub-popups and the safebox and history tabs below are reset right away, before
        /// that.
        /// </summary>
        public void BtnCloseClicked()
        {
            this.ShowPopup(false);

            this._safebox.OpenTab(false);
            this._changeAvatar.ShowPopup(false);
            this._changePassword.ShowPopup(false);

            this._history.OpenTab(false);
        }

        public void BtnTabProfileClicked()
        {
            // Only sends the request; a registered reply handler fills the panel later. The tab
            // switch itself comes from the listener added in AddButtonListeners.
            Controller.OnHandleUIEvent("Request_GetUserInforACC0");
        }

        private void BtnTabVIPClicked()
        {
            Controller.OnHandleUIEvent("Request_GetListVipACC2");
        }

        public void BtnTabSecureClicked()
        {
            // Switches the tab itself because ProfileViewScript's update-phone button and
            // ShowPopupAndOpenSecureTab call this method directly. The phone comes from the cached
            // user info, not from a request.
            this.OnTabClicked(this.BtnTabSecure);
            this._secure.UpdatePhoneNumber(AppConfig.ClientConfig.UserInfo.PHONE);
        }

        private void BtnTabSafeboxClicked()
        {
            _safebox.OpenTab(true);
        }

        private void BtnTabHistoryClicked()
        {
            // Shows the loading indicator, which the History_Show handlers hide once a list
            // arrives. Opening the history tab requests the exchange list.
            ShowLoading(true);
            this._history.OpenTab(true);
        }

        public void BtnOpenChangeAvatarClicked()
        {
            this._changeAvatar.ShowPopup(true);
        }

        public void BtnOpenChangePasswordClicked()
        {
            this._changePassword.ShowPopup(true);
        }

        #region === Common Methods
        /// <summary>
        /// On show, the container starts at scale 1.5 and alpha 0 and tweens to scale 1 and alpha 1
        /// over TIME_SHOW_UP. When the scale tween ends it runs OnShowPopupDone if one was given,
        /// or otherwise selects the Profile tab and requests profile data. On hide, it tweens back
        /// to 1.5 and alpha 0, then collapses the scale, hides the backdrop, resets the tabs to
        /// Profile and destroys the popup's game object.
        /// </summary>
        public void ShowPopup(bool isShow, UnityAction OnShowPopupDone = null)
        {
            if (isShow)
            {
                this.bgHide.gameObject.SetActive(true);

                this.container.transform.localScale = new Vector3(1.5f, 1.5f);
                // Requires a CanvasGroup component on the container.
                this.container.GetComponent<CanvasGroup>().alpha = 0;
                this.container.GetComponent<CanvasGroup>().DOFade(1, TIME_SHOW_UP);
                this.container.transform.DOScale(Vector3.one, TIME_SHOW_UP).OnComplete(
                    () =>
                    {
                        if (OnShowPopupDone != null)
                        {
                            OnShowPopupDone();
                            OnShowPopupDone = null;
                        }
                        else
                        {
                            this.OnTabClicked(this.BtnTabProfile);
                            this.BtnTabProfileClicked();
                        }
                    });
            }
            else
            {
                this.container.GetComponent<CanvasGroup>().DOFade(0, TIME_SHOW_UP);
                this.container.transform.DOScale(new Vector3(1.5f, 1.5f, 1), TIME_SHOW_UP).OnComplete(
                    () =>
                    {
                        // Zero scale keeps the container invisible until Destroy takes effect at
                        // the end of the frame.
                        this.container.transform.localScale = Vector3.zero;
                        this.bgHide.gameObject.SetActive(false);

                        this.OnTabClicked(this.BtnTabProfile);

                        Destroy(this.gameObject);
                    });

                // Sent as soon as hiding starts, not when the tween ends, so controller data is
                // cleared while the closing animation still plays.
                Controller.OnHandleUIEvent("ClearControllerData");
            }
        }

        /// <summary>
        /// The callback replaces the default Profile-tab selection at the end of the show tween
        /// with the Safebox tab.
        /// </summary>
        public void ShowPopupAndOpenSafebox()
        {
            this.ShowPopup(true, () =>
            {
                this.OnTabClicked(this.BtnTabSafebox);
                this.BtnTabSafeboxClicked();
            });
        }

        /// <summary>
        /// Same pattern as ShowPopupAndOpenSafebox, opening the Secure tab instead.
        /// </summary>
        public void ShowPopupAndOpenSecureTab()
        {
            this.ShowPopup(true, () =>
            {
                this.OnTabClicked(this.BtnTabSecure);
                this.BtnTabSecureClicked();
            });
        }
        #endregion

        #region === update view
        /// <summary>
        /// Forwards every field in one request, and the controller receives the arguments in this
        /// order.
        /// </summary>
        public void RequestChangeInfor(string nickname, string oldPass, string newPass, string phonenumber, string avatarUrl, int otp)
        {
            Controller.OnHandleUIEvent("Request_ChangeInforACC1", nickname, oldPass, newPass, phonenumber, avatarUrl, otp);
        }

        public void RequestSubmitDeposit(long cash)
        {
            Controller.OnHandleUIEvent("Request_SubmitDepositACC3", cash);
        }

        public void RequestSubmitWithdraw(long cash, int otp)
        {
            Controller.OnHandleUIEvent("Request_SubmitWithdrawACC4", cash, otp);
        }

        public void RequestGetOTP(string phonenumber)
        {
            Controller.OnHandleUIEvent("Request_GetOtpACC6", phonenumber);
        }

        public void RequestGetExchangeHistories()
        {
            Controller.OnHandleUIEvent("Request_GetExchageHistoryCOU2");
        }

        public void RequestGetChargingHistories()
        {
            Controller.OnHandleUIEvent("Request_GetChargingHistoryPAY20");
        }

        public void RequestGetTransferHistories()
        {
            Controller.OnHandleUIEvent("Request_GetTransferHistoryACC50");
        }

        /// <summary>
        /// A null or empty message only hides the loading indicator.
        /// </summary>
        private void ShowErrorDialog(params object[] param)
        {
            string error = (string)param[0];
            this.ShowLoading(false);

            if (!string.IsNullOrEmpty(error))
            {
                DialogExViewScript.Instance.ShowDialog(error, null);
            }
        }

        private void ShowMessageAndUpdatePhone(params object[] param)
        {
            this.ShowLoading(false);
            // The callback handed to the dialog switches to the Secure tab.
            DialogExViewScript.Instance.ShowFullPopup((string)param[0], () => {
                this.OnTabClicked(this.BtnTabSecure);
            });
        }

        private void Profile_ShowUserInfor(params object[] param)
        {
            this.ShowLoading(false);

            long userId = (long)param[0];
            string userName = (string)param[1];
            string nickName = (string)param[2];
            long money = (long)param[3];
            string phone = (string)param[4];
            string avatarUrl = (string)param[5];

            this._profile.UpdateProfileInfor(userId, userName, nickName, money, phone, avatarUrl);
            // Also closes the change-password sub-popup whenever profile data arrives.
            this._changePassword.ShowPopup(false);
        }

        private void Home_UpdateUserInfor(params object[] param)
        {
            this.ShowLoading(false);
            HomeScript.Instance.UpdateHeaderUserInfor();
        }

        private void Home_UpdateVipInforBottom(params object[] param)
        {
            this.ShowLoading(false);
            HomeScript.Instance.UpdateVipLevel();
        }

        /// <summary>
        /// Unlike the other Home_ handlers, this one leaves the loading indicator as it is.
        /// </summary>
        private void Home_UpdateUserMoney(params object[] param)
        {
            HomeScript.Instance.UpdateUserMoney();
        }

        /// <summary>
        /// Each step first checks that its target exists, because these scripts sit outside the
        /// popup. The spin wheel opens only when TOTAL_SPIN is above zero.
        /// </summary>
        private void OnUpdateNicknameSuccess(params object[] param)
        {
            if (HomeScript.Instance)
            {
                HomeScript.Instance._changeNickname.ShowPopup(false);
            }

            if (BrareVo.TrenDuoi.TrenDuoiScript.Instance)
            {
                BrareVo.TrenDuoi.TrenDuoiScript.Instance.Show(true);
            }

            if (AppConfig.ClientConfig.UserInfo.TOTAL_SPIN > 0 && BrareVo.Home.Wheel.SpinWheelInitializer.Instance != null)
            {
                BrareVo.Home.Wheel.SpinWheelInitializer.Instance.ShowPopup();
            }
        }

        #region secure
        private void Secure_UpdatePhone(params object[] param)
        {
            // Updates only the secure panel; the profile panel's phone text is left unchanged.
            string phonenumber = (string)param[0];
            _secure.UpdatePhoneNumber(phonenumber);
        }
        #endregion secure

        #region vip
        private void Vip_UpdateVipInfor(params object[] param)
        {
            this.ShowLoading(false);

            // The boxed value must be a byte, and the points must be an int.
            byte level = (byte)param[0];
            int vipPoint = (int)param[1];

            this._vip.UpdateVipInfor(level, vipPoint);
        }

        private void Vip_UpdateVipDetails(params object[] param)
        {
            this.ShowLoading(false);

            VipDetail[] details = (VipDetail[])param[0];
            this._vip.UpdateVipDetails(details);
        }
        #endregion vip

        #region safebox
        private void Safebox_UpdateInfor(params object[] param)
        {
            string msg = (string)param[0];

            this.ShowLoading(false);

            // The panel reloads its own data before any message is shown, so a non-empty message
            // appears over the refreshed safebox.
            this._safebox.LoadInfor();

            if (!string.IsNullOrEmpty(msg))
            {
                DialogExViewScript.Instance.ShowDialog(msg, null);
            }
        }
        #endregion safebox

        #region history
        private void History_ShowExchangeHistories(params object[] param)
        {
            this.ShowLoading(false);

            CashoutHistory[] histories = (CashoutHistory[])param[0];
            this._history.ShowExchangeHistories(histories);
        }

        private void History_ShowTransferHistories(params object[] param)
        {
            this.ShowLoading(false);

            GiveCashHistory[] histories = (GiveCashHistory[])param[0];
            this._history.ShowTransferHistories(histories);
        }

        private void History_ShowChargingHistories(params object[] param)
        {
            this.ShowLoading(false);

            GameProtocol.PAY.ChargingHistory[] histories = (GameProtocol.PAY.ChargingHistory[])param[0];
            this._history.ShowChargingHistories(histories);
        }
        #endregion history

        #endregion === update view

        #region === show and hide
        /// <summary>
        /// Every show and hide of the loading indicator goes through the shared dialog script, so
        /// one indicator serves the whole popup.
        /// </summary>
        public void ShowLoading(bool isShow)
        {
            DialogExViewScript.Instance.ShowLoading(isShow);
        }
        #endregion === show and hide

        #region === profile

        /// <summary>
        /// Lets outside code refresh only the profile's money text, without a full profile request.
        /// </summary>
        public void Profile_UpdateProfileMoney(long cash)
        {
            _profile.UpdateProfileMoney(cash);
        }

        #endregion === profile
    }
}
