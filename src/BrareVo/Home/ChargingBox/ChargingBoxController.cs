/*
 * Turns the charging box's UI events into server operations, and their answers into view updates.
 * Each request registered in StartController sends one operation. Its answer coroutine checks
 * Accepted, then raises a view event, using an empty array in place of any missing list. Requests
 * whose answer must reach a particular tab capture their type in a closure, because the answer's
 * data alone does not say which tab asked. Answers that change the balance go through UpdateCash,
 * which stores the new cash before the view is told.
 */
using System.Collections;
using System.Collections.Generic;
using AppConfig;
using CoreBase.Controller;
using GameProtocol;
using GameProtocol.ACC;
using GameProtocol.ATH;
using GameProtocol.COU;
using GameProtocol.PAY;
using Listener;

namespace BrareVo.Home.ChargingBox
{
    /// <summary>
    /// The charging box's requests: charging (cards, in-app packages, SMS, gift codes), cash out,
    /// transfers and agencies. A request made for the payment or the exchange tab answers to that
    /// tab; a new balance is kept in UserInfo before the view shows it.
    /// </summary>
    public class ChargingBoxController : PopupController
    {
        public ChargingBoxController(Interface.IView view) : base(view)
        {
        }

        public override void StartController()
        {
            base.StartController();
            RegisterEventHandler(Request_GetCateChargingPAY0);
            RegisterEventHandler(Request_GetListIAPPackagePAY1);
            RegisterEventHandler(Request_ChargingCardTelcomPAY2);
            RegisterEventHandler(Request_GoogleBillingPAY4);
            RegisterEventHandler(Request_GetListTelcomPAY5);
            RegisterEventHandler(Request_GetListSMSPackagePAY6);
            RegisterEventHandler(Request_GiveCashACC5);
            RegisterEventHandler(Request_GetOtpACC6);
            RegisterEventHandler(Request_GetListAgencyACC8);
            RegisterEventHandler(Request_ChargingGiftcodeACC9);
            RegisterEventHandler(Request_GetCaptchaATH6);
            RegisterEventHandler(Request_GetListExchangeItemCOU0);
            RegisterEventHandler(Request_ExchangeCashoutCOU1);
        }

        void UpdateCash(long cash, string message)
        {
            // Stored first so that anything refreshed from UserInfo sees the new balance; a null
            // message is sent as empty text.
            ClientConfig.UserInfo.CASH = cash;
            View.OnUpdateView("Payment_UpdateCashAfterCharging", cash, message ?? string.Empty);
        }

        /// <summary>
        /// Type 0 asks for the payment tab's categories, 1 for the exchange tab's.
        /// </summary>
        void Request_GetCateChargingPAY0(params object[] param)
        {
            // The cast is to byte, so the view must pass a byte, not an int.
            byte type = (byte)param[0];
            Network.Network.SendOperation(new PAY0_Request() { Type = type }, new DataListener((codeRun, data) => OnResponse_GetCateChargingPAY0(data, type)));
        }

        IEnumerator OnResponse_GetCateChargingPAY0(Dictionary<byte, object> data, byte type)
        {
            PAY0_Response response = new PAY0_Response(data);
            if (Accepted(response))
            {
                // Any type but 0 goes to the exchange tab. A byte[] is not an object[], so Cates
                // reaches the view as one parameter without wrapping.
                View.OnUpdateView(type == 0 ? "Payment_ShowListCate" : "Exchange_ShowListCate", response.Cates ?? new byte[0]);
            }
            yield return null;
        }

        void Request_GetListIAPPackagePAY1(params object[] param)
        {
            // The platform is sent as a byte and also kept to pick the list: APPLE goes to the
            // Apple list, and any other value to the Google one.
            ChargingBoxViewScript.PayDefine type = (ChargingBoxViewScript.PayDefine)param[0];
            Network.Network.SendOperation(new PAY1_Request() { Type = (byte)type }, new DataListener((codeRun, data) => OnResponse_GetListIAPPackagePAY1(data, type)));
        }

        IEnumerator OnResponse_GetListIAPPackagePAY1(Dictionary<byte, object> data, ChargingBoxViewScript.PayDefine type)
        {
            PAY1_Response response = new PAY1_Response(data);
            if (Accepted(response))
            {
                View.OnUpdateView(type == ChargingBoxViewScript.PayDefine.APPLE ? "Payment_ShowListIapApple" : "Payment_ShowListIapGoogle", new object[] { response.Products ?? new Product[0] });
            }
            yield return null;
        }

        void Request_ChargingCardTelcomPAY2(params object[] param)
        {
            // Values come in the order telco, card number, serial.
            PAY2_Request request = new PAY2_Request()
            {
                Telco = (string)param[0],
                CardNumber = (string)param[1],
                Serial = (string)param[2],
            };
            Send(request, OnResponse_ChargingCardTelcomPAY2);
        }

        IEnumerator OnResponse_ChargingCardTelcomPAY2(string codeRun, Dictionary<byte, object> data)
        {
            PAY2_Response response = new PAY2_Response(data);
            if (Accepted(response))
            {
                UpdateCash(response.Cash, response.Msg);
            }
            yield return null;
        }

        /// <summary>
        /// The box sends this again until an answer comes; any answer stops it.
        /// </summary>
        void Request_GoogleBillingPAY4(params object[] param)
        {
            Send(new PAY4_Request() { SignedData = (string)param[0], Signature = (string)param[1] }, OnResponse_GoogleBillingPAY4);
        }

        IEnumerator OnResponse_GoogleBillingPAY4(string codeRun, Dictionary<byte, object> data)
        {
            PAY4_Response response = new PAY4_Response(data);
            // Raised before the Accepted check. Moved inside it, a refused purchase would never
            // stop the box's resending.
            View.OnUpdateView("BillingResponseHandler");
            if (Accepted(response))
            {
                UpdateCash(response.Cash, response.Msg);
            }
            yield return null;
        }

        /// <summary>
        /// Type 0 asks for the telcos to charge a card with, 1 for those to cash out to.
        /// </summary>
        void Request_GetListTelcomPAY5(params object[] param)
        {
            byte type = (byte)param[0];
            Network.Network.SendOperation(new PAY5_Request() { Type = type }, new DataListener((codeRun, data) => OnResponse_GetListTelcomPAY5(data, type)));
        }

        IEnumerator OnResponse_GetListTelcomPAY5(Dictionary<byte, object> data, byte type)
        {
            PAY5_Response response = new PAY5_Response(data);
            if (Accepted(response))
            {
                // Both tabs get the same telco list. The amounts and rate come from the charging
                // or the cashout fields by type, and any type but 0 counts as cashout.
                TelcoDetail[] telcos = response.Telco ?? new TelcoDetail[0];
                if (type == 0)
                {
                    View.OnUpdateView("Payment_ShowListTelcom", telcos, response.KindOfCharging ?? new long[0], response.RateCharing);
                }
                else
                {
                    View.OnUpdateView("Exchange_ShowListTelcom", telcos, response.KindOfCashout ?? new long[0], response.RateCashout);
                }
            }
            yield return null;
        }

        void Request_GetListSMSPackagePAY6(params object[] param)
        {
            Send(new PAY6_Request(), OnResponse_GetListSMSPackagePAY6);
        }

        IEnumerator OnResponse_GetListSMSPackagePAY6(string codeRun, Dictionary<byte, object> data)
        {
            PAY6_Response response = new PAY6_Response(data);
            if (Accepted(response))
            {
                // The two arrays differ in type, so they arrive as two separate parameters.
                View.OnUpdateView("Sms_ShowListPackages", response.SmsPackages ?? new SmsPackage[0], response.Sms ?? new SmsDetail[0]);
            }
            yield return null;
        }

        void Request_GiveCashACC5(params object[] param)
        {
            // Values come in order: receiver id and amount as long, then note, then OTP as int.
            ACC5_Request request = new ACC5_Request()
            {
                ReceiverId = (long)param[0],
                Cash = (long)param[1],
                Note = (string)param[2],
                Otp = (int)param[3],
            };
            Send(request, OnResponse_GiveCashACC5);
        }

        IEnumerator OnResponse_GiveCashACC5(string codeRun, Dictionary<byte, object> data)
        {
            ACC5_Response response = new ACC5_Response(data);
            if (Accepted(response))
            {
                UpdateCash(response.Cash, response.Message);
            }
            yield return null;
        }

        /// <summary>
        /// With no phone linked the player is sent to the account box's secure tab to link one.
        /// </summary>
        void Request_GetOtpACC6(params object[] param)
        {
            Send(new ACC6_Request() { Phone = (string)param[0] }, OnResponse_GetOtpACC6);
        }

        IEnumerator OnResponse_GetOtpACC6(string codeRun, Dictionary<byte, object> data)
        {
            ACC6_Response response = new ACC6_Response(data);
            // Only the stored phone is checked, not the one asked for: any error while UserInfo
            // has no phone leads to linking one.
            bool noPhone = response.ErrorCode != 0 && string.IsNullOrEmpty(ClientConfig.UserInfo.PHONE);
            View.OnUpdateView(noPhone ? "ShowMessageAndUpdatePhone" : "ShowErrorDialog", response.ErrorCode != 0 ? response.ErrorMsg : response.Message);
            yield return null;
        }

        void Request_GetListAgencyACC8(params object[] param)
        {
            Send(new ACC8_Request(), OnResponse_GetListAgencyACC8);
        }

        IEnumerator OnResponse_GetListAgencyACC8(string codeRun, Dictionary<byte, object> data)
        {
            ACC8_Response response = new ACC8_Response(data);
            if (Accepted(response))
            {
                // Wrapped so the Distributor array is one parameter, not the params array itself.
                View.OnUpdateView("Agency_ShowListAgency", new object[] { response.Distributors ?? new Distributor[0] });
            }
            yield return null;
        }

        void Request_ChargingGiftcodeACC9(params object[] param)
        {
            Send(new ACC9_Request() { GiftCode = (string)param[0], Captcha = (string)param[1] }, OnResponse_ChargingGiftcodeACC9);
        }

        IEnumerator OnResponse_ChargingGiftcodeACC9(string codeRun, Dictionary<byte, object> data)
        {
            ACC9_Response response = new ACC9_Response(data);
            if (Accepted(response))
            {
                UpdateCash(response.Cash, response.Message);
            }
            yield return null;
        }

        void Request_GetCaptchaATH6(params object[] param)
        {
            // Gift code charging takes a captcha; it is fetched here and shown through
            // Payment_ShowCaptchaImage.
            Send(new ATH6_Request(), OnResponse_GetCaptchaATH6);
        }

        IEnumerator OnResponse_GetCaptchaATH6(string codeRun, Dictionary<byte, object> data)
        {
            ATH6_Response response = new ATH6_Response(data);
            if (Accepted(response))
            {
                View.OnUpdateView("Payment_ShowCaptchaImage", response.Captcha);
            }
            yield return null;
        }

        void Request_GetListExchangeItemCOU0(params object[] param)
        {
            Send(new COU0_Request(), OnResponse_GetListExchangeItemCOU0);
        }

        IEnumerator OnResponse_GetListExchangeItemCOU0(string codeRun, Dictionary<byte, object> data)
        {
            COU0_Response response = new COU0_Response(data);
            if (Accepted(response))
            {
                View.OnUpdateView("Exchange_ShowListExchangeItems", new object[] { response.Items ?? new ItemCashout[0] });
            }
            yield return null;
        }

        void Request_ExchangeCashoutCOU1(params object[] param)
        {
            // Values come in order: a request id string, the telco, then the amount as an int,
            // unlike the long amounts of the other requests.
            COU1_Request request = new COU1_Request()
            {
                RequestId = (string)param[0],
                Telco = (string)param[1],
                Cash = (int)param[2],
            };
            Send(request, OnResponse_ExchangeCashoutCOU1);
        }

        IEnumerator OnResponse_ExchangeCashoutCOU1(string codeRun, Dictionary<byte, object> data)
        {
            COU1_Response response = new COU1_Response(data);
            if (Accepted(response))
            {
                // The new balance comes as UserCash, and the success text is fixed in the client
                // instead of taken from the answer.
                UpdateCash(response.UserCash, "Đổi thưởng thành công");
            }
            yield return null;
        }
    }
}
