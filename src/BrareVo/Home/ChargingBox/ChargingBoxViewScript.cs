/*
 * Runs a tabbed popup for payment, exchange, agency transfer, agency and transfer, where each tab
 * button both switches the visible panel and sends a named request with its arguments to the
 * controller. Replies come back through the handlers registered in Start; each one unpacks an
 * object[] by position and passes the data to the matching child view. The exchange and agency
 * tabs are shown and wired only when the user config flags allow them. ShowPopup animates the
 * popup in and then opens a tab, or animates it out and destroys it. Google billing requests are
 * resent on a coroutine until a billing reply arrives.
 */
using CoreBase;
using CoUp.View;
using DG.Tweening;
using BrareVo.Home.AccountBox;
using BrareVo.Home.View;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using View.DialogEx;

namespace BrareVo.Home.ChargingBox
{
    public class ChargingBoxViewScript : PopupScript
    {


        /// <summary>
        /// Claimed in Awake by the first popup instance and released in DestroyGameScript.
        /// </summary>
        public static ChargingBoxViewScript Instance = null;

        /// <summary>
        /// Child views that receive the data unpacked from controller replies.
        /// </summary>
        [Header("References")]
        public PaymentViewScript _payment;
        public ExchangeViewScript _exchange;
        public TransferViewScript _transfer;
        public AgencyTransferViewScript _agencyTransfer;
        public AgencyViewScript _agency;


        /// <summary>
        /// bgHide is shown and hidden together with the popup, and container is the object whose
        /// scale and CanvasGroup alpha are animated.
        /// </summary>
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
        private Button BtnTabPayment;
        [SerializeField]
        private Button BtnExchange;
        [SerializeField]
        private Button BtnTabAgencyTransfer;
        [SerializeField]
        private Button BtnTabAgency;
        [SerializeField]
        private Button BtnTabTransfer;
        [SerializeField]
        private Button BtnClose;
        [Header("Tab Container")]
        [SerializeField]
        private GameObject goTabPayment;
        [SerializeField]
        private GameObject goTabExchange;
        [SerializeField]
        private GameObject goTabAgencyTransfer;
        [SerializeField]
        private GameObject goTabAgency;
        [SerializeField]
        private GameObject goTabTransfer;


        /// <summary>
        /// Maps each enabled tab button to its content panel and is filled in InitLogicData, so
        /// OnTabClicked never touches the panel of a tab that is switched off.
        /// </summary>
        private Dictionary<Button, GameObject> listTabs = new Dictionary<Button, GameObject>();

        #region NetworkNotification
        /// <summary>
        /// Set by BillingResponseHandler, and it ends the resend loop in IEGoogleBilling.
        /// </summary>
        private bool isResponseBilling;
        /// <summary>
        /// Holds the running resend loop so a new billing request or a reply can stop it.
        /// </summary>
        private Coroutine coroutineRequestBilling;
        #endregion

        /// <summary>
        /// Duration in seconds of the fade and scale tweens in ShowPopup, both in and out.
        /// </summary>
        private float TIME_SHOW_UP = 0.3f;

        /// <summary>
        /// Last agency list passed to the agency views, and OnAgencyItemClicked looks up agency
        /// names in it by id.
        /// </summary>
        private GameProtocol.ACC.Distributor[] cacheListAgency;

        public enum PayDefine : byte
        {
            TELCO,
            APPLE,
            GOOGLE,
            SMS,
            GIFT_CODE,
            ITEM,
        }




        override protected Interface.IController CreateController()
        {
            return new ChargingBoxController(this);
        }

        override protected void DestroyGameScript()
        {
            base.DestroyGameScript();
            // Clears the static handle it holds along with the topic subscription so the next
            // popup instance can claim it.
            if (Instance == this)
            {
                Instance = null;
            }
            Base.Utils.EventManager.Instance.UnSubscribeTopic(Base.Utils.EventManager.CLOSE_FEATURE_POPUP, BtnCloseClicked);
        }

        /// <summary>
        /// The first instance wins: a second popup that awakes while Instance is still set leaves
        /// it unchanged.
        /// </summary>
        override protected void InitGameScriptInAwake()
        {
            base.InitGameScriptInAwake();
            if (Instance == null)
            {
                Instance = this;
            }
        }

        override protected void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
            // Hides the exchange and agency buttons when they are switched off, matching the tabs
            // that InitLogicData and AddButtonListeners include.
            BtnExchange.gameObject.SetActive(AppConfig.ClientConfig.UserInfo.IS_ACTIVE_EXCHANGE);
            BtnTabAgency.gameObject.SetActive(AppConfig.ClientConfig.UserInfo.IS_ACTIVE_AGENCY);
            BtnTabAgencyTransfer.gameObject.SetActive(AppConfig.ClientConfig.UserInfo.IS_ACTIVE_AGENCY);

            // listTabs has to be filled before AddButtonListeners, because that method adds the
            // OnTabClicked listener only to the buttons already stored in it.
            InitLogicData();
            AddButtonListeners();
            // Each handler takes its data from the object[] it is given, so it depends on the
            // order of the values in that array.
            RegisterUpdateEvent(ShowErrorDialog);
            RegisterUpdateEvent(ShowMessageAndUpdatePhone);
            RegisterUpdateEvent(Payment_ShowListCate);
            RegisterUpdateEvent(Payment_ShowListTelcom);
            RegisterUpdateEvent(Payment_UpdateCashAfterCharging);
            RegisterUpdateEvent(Payment_ShowCaptchaImage);
            RegisterUpdateEvent(Payment_ShowListIapGoogle);
            RegisterUpdateEvent(Payment_ShowListIapApple);
            RegisterUpdateEvent(Exchange_ShowListCate);
            RegisterUpdateEvent(Exchange_ShowListTelcom);
            RegisterUpdateEvent(Exchange_ShowListExchangeItems);
            RegisterUpdateEvent(Agency_ShowListAgency);
            RegisterUpdateEvent(Sms_ShowListPackages);
            RegisterUpdateEvent(BillingResponseHandler);
            // Lets other code close the popup through the event topic, and DestroyGameScript
            // removes this subscription.
            Base.Utils.EventManager.Instance.SubscribeTopic(Base.Utils.EventManager.CLOSE_FEATURE_POPUP, BtnCloseClicked);
        }

        /// <summary>
        /// Replaces the dictionary and adds the tabs in display order, with the exchange and agency
        /// tabs only when their flags are set.
        /// </summary>
        void InitLogicData()
        {
            listTabs = new Dictionary<Button, GameObject>();
            listTabs.Add(BtnTabPayment, goTabPayment);
            if (AppConfig.ClientConfig.UserInfo.IS_ACTIVE_EXCHANGE)
            {
                listTabs.Add(BtnExchange, goTabExchange);
            }

            if (AppConfig.ClientConfig.UserInfo.IS_ACTIVE_AGENCY)
            {
                listTabs.Add(BtnTabAgencyTransfer, goTabAgencyTransfer);
            }
            if (AppConfig.ClientConfig.UserInfo.IS_ACTIVE_AGENCY)
            {
                listTabs.Add(BtnTabAgency, goTabAgency);
            }
            listTabs.Add(BtnTabTransfer, goTabTransfer);
        }

        /// <summary>
        /// Gives each tab button two listeners: its own Clicked method, which sends a request, and
        /// an OnTabClicked call that switches the panel.
        /// </summary>
        void AddButtonListeners()
        {
            // Unity's bool conversion skips buttons that are unassigned or destroyed.
            if (BtnClose)
            {
                BtnClose.onClick.AddListener(BtnCloseClicked);
            }

            if (BtnTabPayment)
            {
                BtnTabPayment.onClick.AddListener(BtnTabPaymentClicked);
            }

            if (AppConfig.ClientConfig.UserInfo.IS_ACTIVE_EXCHANGE && BtnExchange)
            {
                BtnExchange.onClick.AddListener(BtnExchangeClicked);
            }

            if (AppConfig.ClientConfig.UserInfo.IS_ACTIVE_AGENCY && BtnTabAgencyTransfer)
            {
                BtnTabAgencyTransfer.onClick.AddListener(BtnTabAgencyTransferClicked);
            }
            if (AppConfig.ClientConfig.UserInfo.IS_ACTIVE_AGENCY && BtnTabAgency)
            {
                BtnTabAgency.onClick.AddListener(BtnTabAgencyClicked);
            }

            if (BtnTabTransfer)
            {
                BtnTabTransfer.onClick.AddListener(BtnTabTransferClicked);
            }

            // Each pass of the foreach creates a fresh button variable, so every delegate keeps
            // its own button.
            foreach (Button button in listTabs.Keys)
            {
                button.onClick.AddListener(delegate
                {
                    OnTabClicked(button);
                });
            }
        }



        /// <summary>
        /// Marks the chosen tab as active and shows its panel, and gives every other tab in
        /// listTabs the inactive sprite and hides its panel. A button that is not in listTabs
        /// leaves every tab inactive.
        /// </summary>
        void OnTabClicked(Button button)
        {
            foreach (Button btn in listTabs.Keys)
            {
                if (btn == button)
                {
                    btn.GetComponent<Image>().sprite = sprTabActive;
                    listTabs[btn].SetActive(true);
                }
                else
                {
                    btn.GetComponent<Image>().sprite = sprTabInactive;
                    listTabs[btn].SetActive(false);
                }
            }
        }









        public void BtnCloseClicked()
        {
            ShowPopup(false);
        }

        /// <summary>
        /// Sends the same request as the exchange tab; the trailing byte is 0 here and 1 in
        /// BtnExchangeClicked.
        /// </summary>
        public void BtnTabPaymentClicked()
        {
            Controller.OnHandleUIEvent("Request_GetCateChargingPAY0", (byte)0);
        }

        public void BtnExchangeClicked()
        {
            Controller.OnHandleUIEvent("Request_GetCateChargingPAY0", (byte)1);
        }

        /// <summary>
        /// Opens the tab view first and then asks for the agency list, which Agency_ShowListAgency
        /// passes to both agency views.
        /// </summary>
        public void BtnTabAgencyTransferClicked()
        {
            _agencyTransfer.OpenTab();
            Controller.OnHandleUIEvent("Request_GetListAgencyACC8");
        }

        public void BtnTabAgencyClicked()
        {
            Controller.OnHandleUIEvent("Request_GetListAgencyACC8");
        }

        public void BtnTabTransferClicked()
        {
        }


        /// <summary>
        /// The callback runs when the show animation ends and replaces the default switch to the
        /// payment tab.
        /// </summary>
        public void ShowPopupAndOpenTransfer()
        {
            ShowPopup(true, delegate
            {
                OnTabClicked(BtnTabTransfer);
                BtnTabTransferClicked();
            });
        }

        public void ShowPopupAndOpenAgency()
        {
            ShowPopup(true, delegate
            {
                OnTabClicked(BtnTabAgency);
                BtnTabAgencyClicked();
            });
        }

        public void ShowPopupAndOpenExchange()
        {
            ShowPopup(true, delegate
            {
                OnTabClicked(BtnExchange);
                BtnExchangeClicked();
            });
        }

        /// <summary>
        /// The PayDefine value is sent as it is, so the controller can tell the IAP store types
        /// apart.
        /// </summary>
        public void RequestGetListIAPPackage(PayDefine type)
        {
            Controller.OnHandleUIEvent("Request_GetListIAPPackagePAY1", type);
        }

        public void RequestChargingCardTelcom(string telcomBranch, string cardNum, string cardSerial)
        {
            Controller.OnHandleUIEvent("Request_ChargingCardTelcomPAY2", telcomBranch, cardNum, cardSerial);
        }

        public void RequestAppleBilling()
        {
        }

        /// <summary>
        /// Stops any resend loop that is still running, so only one purchase is resent at a time.
        /// </summary>
        public void RequestGoogleBilling(string purchaseData, string signature)
        {
            if (coroutineRequestBilling != null) StopCoroutine(coroutineRequestBilling);
            coroutineRequestBilling = StartCoroutine(IEGoogleBilling(purchaseData, signature));
        }

        /// <summary>
        /// Sends the purchase again every 3 seconds until a reply sets isResponseBilling. For
        /// example, a reply 7 seconds after the start comes after sends at 0, 3 and 6 seconds.
        /// </summary>
        IEnumerator IEGoogleBilling(string purchaseData, string signature)
        {
            // Clears the flag left set by an earlier reply, so the loop sends at least once.
            isResponseBilling = false;
            while (!isResponseBilling)
            {
                Debug.Log("request google billing...");
                Controller.OnHandleUIEvent("Request_GoogleBillingPAY4", purchaseData, signature);
                yield return new WaitForSeconds(3.0f);
            }
        }

        /// <summary>
        /// Sets the flag and stops the loop, so no further request is sent after the reply arrives.
        /// </summary>
        private void BillingResponseHandler(params object[] param)
        {
            isResponseBilling = true;
            StopCoroutine(coroutineRequestBilling);
            coroutineRequestBilling = null;
        }


        /// <summary>
        /// Uses the same request as RequestGetListTelcomExchange; the byte is 0 for payment and 1
        /// for exchange.
        /// </summary>
        public void RequestGetListTelcomPayment()
        {
            Controller.OnHandleUIEvent("Request_GetListTelcomPAY5", (byte)0);
        }

        public void RequestGetListTelcomExchange()
        {
            Controller.OnHandleUIEvent("Request_GetListTelcomPAY5", (byte)1);
        }

        public void RequestGetListSMSPackage()
        {
            Controller.OnHandleUIEvent("Request_GetListSMSPackagePAY6");
        }

        /// <summary>
        /// Sends the receiver id, the amount, the note and the OTP to the controller in that order.
        /// </summary>
        public void RequestGiveCash(long receiverId, long money, string note, int otp)
        {
            Controller.OnHandleUIEvent("Request_GiveCashACC5", receiverId, money, note, otp);
        }

        public void RequestChargingGiftcode(string giftcode, string captcha)
        {
            Controller.OnHandleUIEvent("Request_ChargingGiftcodeACC9", giftcode, captcha);
        }

        public void RequestRefreshCaptchaClicked()
        {
            Controller.OnHandleUIEvent("Request_GetCaptchaATH6");
        }

        public void RequestGetOtpClicked()
        {
            Controller.OnHandleUIEvent("Request_GetOtpACC6", string.Empty);
        }

        public void RequestGetListExchangeItem()
        {
            Controller.OnHandleUIEvent("Request_GetListExchangeItemCOU0");
        }

        /// <summary>
        /// The arguments are passed on in the order given: item id, telco id and amount.
        /// </summary>
        public void RequestExchangeCashout(string itemId, string telcoId, int money)
        {
            Controller.OnHandleUIEvent("Request_ExchangeCashoutCOU1", itemId, telcoId, money);
        }

        /// <summary>
        /// When isShow is true, the popup starts at 1.5 scale and zero alpha and grows and fades in
        /// over TIME_SHOW_UP. When it is false, it reverses that animation and destroys the object.
        /// </summary>
        public void ShowPopup(bool isShow, UnityAction OnShowPopupDone = null)
        {
            if (isShow)
            {
                bgHide.gameObject.SetActive(true);
                container.transform.localScale = new Vector3(1.5f, 1.5f, 0);
                container.GetComponent<CanvasGroup>().alpha = 0;
                container.GetComponent<CanvasGroup>().DOFade(1, TIME_SHOW_UP);
                container.transform.DOScale(Vector3.one, TIME_SHOW_UP).OnComplete(() =>
                {
                    // When no callback is given, the popup opens on the payment tab and sends its
                    // request.
                    if (OnShowPopupDone != null)
                    {
                        OnShowPopupDone.Invoke();
                        // Clears the captured callback so it runs only once.
                        OnShowPopupDone = null;
                    }
                    else
                    {
                        OnTabClicked(BtnTabPayment);
                        BtnTabPaymentClicked();
                    }
                });
            }
            else
            {
                container.GetComponent<CanvasGroup>().DOFade(0, TIME_SHOW_UP);
                container.transform.DOScale(new Vector3(1.5f, 1.5f, 1), TIME_SHOW_UP).OnComplete(() =>
                {
                    // Resets the popup to the payment tab before destroying the object.
                    container.transform.localScale = Vector3.zero;
                    bgHide.gameObject.SetActive(false);
                    OnTabClicked(BtnTabPayment);
                    Destroy(gameObject);
                });

                // Runs right away, without waiting for the hide animation to end.
                Controller.OnHandleUIEvent("ClearControllerData");
            }
        }

        void ShowLoading(bool isShow)
        {
            DialogExViewScript.Instance.ShowLoading(isShow);
        }


        /// <summary>
        /// The loading indicator is always hidden, but the dialog is shown only for a message that
        /// is not empty.
        /// </summary>
        private void ShowErrorDialog(object[] param)
        {
            string message = (string)param[0];
            ShowLoading(false);
            if (!string.IsNullOrEmpty(message))
            {
                DialogExViewScript.Instance.ShowDialog(message, null, "popup_tittle_thongbao", "popup_ok_dongy", true, DialogExViewScript.depth.nomarl);
            }
        }

        /// <summary>
        /// Pressing OK opens the secure tab of the account box, and the cancel button has no
        /// action.
        /// </summary>
        private void ShowMessageAndUpdatePhone(object[] param)
        {
            ShowLoading(false);
            DialogExViewScript.Instance.ShowFullPopup(
                (string)param[0],
                delegate
                {
                    HomeScript.Instance.ShowAccountBoxAndOpenSecureTab();
                },
                null,
                "popup_tittle_thongbao",
                "popup_ok_dongy",
                "popup_cancel_huy");
        }






        private void Payment_ShowListCate(object[] param)
        {
            byte[] listChargingCates = (byte[])param[0];
            _payment.ShowActiveCates(listChargingCates);
        }

        /// <summary>
        /// Expects the telco details, the branch ids and the rate at indices 0 to 2. The rate has
        /// to be boxed as a float, because unboxing any other numeric type throws an
        /// InvalidCastException.
        /// </summary>
        private void Payment_ShowListTelcom(object[] param)
        {
            GameProtocol.PAY.TelcoDetail[] listDetailTelco = (GameProtocol.PAY.TelcoDetail[])param[0];
            long[] listBranchId = (long[])param[1];
            float rate = (float)param[2];
            _payment.ShowListTelcom(listDetailTelco, listBranchId, rate);
        }

        private void Exchange_ShowListTelcom(object[] param)
        {
            GameProtocol.PAY.TelcoDetail[] listDetailTelco = (GameProtocol.PAY.TelcoDetail[])param[0];
            long[] listBranchId = (long[])param[1];
            float rate = (float)param[2];
            _exchange.ShowListTelcom(listDetailTelco, listBranchId, rate);
        }

        private void Exchange_ShowListExchangeItems(object[] param)
        {
            GameProtocol.COU.ItemCashout[] listExchangeItem = (GameProtocol.COU.ItemCashout[])param[0];
            _exchange.ShowListExchangeIems(listExchangeItem);
        }

        /// <summary>
        /// Shows the reply message if it is not empty, then refreshes the home money display and
        /// the account box profile tab for whichever of those instances exist.
        /// </summary>
        private void Payment_UpdateCashAfterCharging(object[] param)
        {
            long coin = (long)param[0];
            string message = (string)param[1];
            if (!string.IsNullOrEmpty(message))
            {
                DialogExViewScript.Instance.ShowDialog(message, null, "popup_tittle_thongbao", "popup_ok_dongy", true, DialogExViewScript.depth.nomarl);
            }
            if (HomeScript.Instance)
            {
                HomeScript.Instance.UpdateUserMoney();
            }
            if (AccountBoxViewScript.Instance)
            {
                AccountBoxViewScript.Instance.BtnTabProfileClicked();
            }
        }

        private void Payment_ShowCaptchaImage(object[] param)
        {
            string url = (string)param[0];
            _payment.ShowCaptchaImage(url);
        }

        private void Payment_ShowListIapGoogle(object[] param)
        {
            GameProtocol.PAY.Product[] listIap = (GameProtocol.PAY.Product[])param[0];
            _payment.ShowListIapGoogle(listIap);
        }

        private void Payment_ShowListIapApple(object[] param)
        {
            GameProtocol.PAY.Product[] listIap = (GameProtocol.PAY.Product[])param[0];
            _payment.ShowListIapApple(listIap);
        }

        private void Exchange_ShowListCate(object[] param)
        {
            byte[] listChargingCates = (byte[])param[0];
            _exchange.ShowActiveCates(listChargingCates);
        }

        /// <summary>
        /// The cache and both agency views are updated only when there is no cache yet or the new
        /// list has a different length. A list of the same length leaves the views as they were.
        /// </summary>
        private void Agency_ShowListAgency(object[] param)
        {
            GameProtocol.ACC.Distributor[] listAgency = (GameProtocol.ACC.Distributor[])param[0];
            if (cacheListAgency == null || cacheListAgency.Length != listAgency.Length)
            {
                cacheListAgency = listAgency;
                _agency.ShowListAgency(listAgency);
                _agencyTransfer.ShowListAgency(listAgency);
            }
        }

        private void Sms_ShowListPackages(object[] param)
        {
            GameProtocol.PAY.SmsPackage[] listSmsPackage = (GameProtocol.PAY.SmsPackage[])param[0];
            GameProtocol.PAY.SmsDetail[] listSmsDetail = (GameProtocol.PAY.SmsDetail[])param[1];
            _payment.ShowListSmsPackage(listSmsPackage, listSmsDetail);
        }

        /// <summary>
        /// Looks up the agency name by id in cacheListAgency, so the agency list has to be received
        /// before this is called.
        /// </summary>
        public void OnAgencyItemClicked(long id, byte level)
        {
            string name = cacheListAgency.Where(x => x.Id == id).FirstOrDefault().Name;
            _agencyTransfer.OnSuggestAgencyItemClicked(id, level, name);
        }

        /// <summary>
        /// Fills the transfer form with the chosen agency first, then switches to the agency
        /// transfer tab and asks for the agency list again.
        /// </summary>
        public void OnAgencyFullItemClicked(long id, byte level)
        {
            OnAgencyItemClicked(id, level);
            OnTabClicked(BtnTabAgencyTransfer);
            BtnTabAgencyTransferClicked();
        }
    }
}
