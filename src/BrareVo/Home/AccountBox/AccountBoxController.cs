/*
 * Turns the account box's UI events into server requests, and their answers into view updates.
 * Each Request_ method is registered in StartController and sends one operation. Its OnResponse_
 * coroutine checks Accepted before changing anything. Balances, VIP, name, avatar and phone are
 * written to ClientConfig.UserInfo first, so that home view events sent with no values read the
 * new ones. Two requests hand their own input to the answer through a closure, because the answer
 * alone does not tell which fields were changed or which phone was asked for.
 */
using System.Collections;
using System.Collections.Generic;
using AppConfig;
using CoreBase.Controller;
using GameProtocol;
using GameProtocol.ACC;
using GameProtocol.COU;
using GameProtocol.PAY;
using Listener;

namespace BrareVo.Home.AccountBox
{
    /// <summary>
    /// The account box's requests: profile, changes of name, password, phone and avatar, VIP,
    /// safebox, OTP and the histories. What the server answers is kept in UserInfo before the view
    /// shows it.
    /// </summary>
    public class AccountBoxController : PopupController
    {
        public AccountBoxController(Interface.IView view) : base(view)
        {
        }

        public override void StartController()
        {
            base.StartController();
            RegisterEventHandler(Request_GetUserInforACC0);
            RegisterEventHandler(Request_ChangeInforACC1);
            RegisterEventHandler(Request_GetListVipACC2);
            RegisterEventHandler(Request_SubmitDepositACC3);
            RegisterEventHandler(Request_SubmitWithdrawACC4);
            RegisterEventHandler(Request_GetOtpACC6);
            RegisterEventHandler(Request_GetExchageHistoryCOU2);
            RegisterEventHandler(Request_GetChargingHistoryPAY20);
            RegisterEventHandler(Request_GetTransferHistoryACC50);
        }

        void Request_GetUserInforACC0(params object[] param)
        {
            Send(new ACC0_Request(), OnResponse_GetUserInforACC0);
        }

        IEnumerator OnResponse_GetUserInforACC0(string codeRun, Dictionary<byte, object> data)
        {
            ACC0_Response response = new ACC0_Response(data);
            if (Accepted(response))
            {
                // A missing phone is sent as an empty string, so the view gets a string either
                // way.
                View.OnUpdateView("Profile_ShowUserInfor", response.UserId, response.Username, response.Nickname, response.Cash, response.Phone ?? string.Empty, response.Avatar);
            }
            yield return null;
        }

        /// <summary>
        /// Empty values are the ones not changed; the answer is shown by what was changed.
        /// </summary>
        void Request_ChangeInforACC1(params object[] param)
        {
            // The view passes six values in this order: nickname, old password, new password,
            // phone, avatar, OTP. The casts throw if a slot holds another type, so the OTP must be
            // an int, not a long.
            ACC1_Request request = new ACC1_Request()
            {
                Nickname = (string)param[0],
                OldPassword = (string)param[1],
                NewPassword = (string)param[2],
                Phone = (string)param[3],
                Avatar = (string)param[4],
                Otp = (int)param[5],
            };
            // The closure keeps the request so the answer can be matched to the fields that were
            // filled in; Send would give the callback only the data.
            Network.Network.SendOperation(request, new DataListener((codeRun, data) => OnResponse_ChangeInforACC1(data, request)));
        }

        IEnumerator OnResponse_ChangeInforACC1(Dictionary<byte, object> data, ACC1_Request request)
        {
            ACC1_Response response = new ACC1_Response(data);
            // A refused answer changes neither UserInfo nor the view here.
            if (!Accepted(response))
            {
                yield break;
            }
            // The fields are checked one by one, not as alternatives. A request that changes name
            // and phone together runs both branches and sends updates for each.
            if (!string.IsNullOrEmpty(request.Nickname))
            {
                // Falls back to the name that was sent when the server does not echo it.
                ClientConfig.UserInfo.DISPLAY_NAME = response.Nickname ?? request.Nickname;
                View.OnUpdateView("Home_UpdateUserInfor");
                View.OnUpdateView("OnUpdateNicknameSuccess");
            }
            if (!string.IsNullOrEmpty(request.Avatar))
            {
                // Unlike name and phone, the avatar is taken only from the answer.
                ClientConfig.UserInfo.AVATAR = response.Avatar;
                View.OnUpdateView("Home_UpdateUserInfor");
                // Reloads the profile; its answer comes back later as a separate
                // Profile_ShowUserInfor update.
                Request_GetUserInforACC0();
            }
            if (!string.IsNullOrEmpty(request.NewPassword))
            {
                // A password change stores nothing locally: the server's message is shown and the
                // profile is reloaded.
                View.OnUpdateView("ShowErrorDialog", response.Message);
                Request_GetUserInforACC0();
            }
            if (!string.IsNullOrEmpty(request.Phone))
            {
                // Secure_UpdatePhone receives this stored value: the server's phone or, failing
                // that, the one typed.
                ClientConfig.UserInfo.PHONE = response.Phone ?? request.Phone;
                View.OnUpdateView("ShowMessageAndUpdatePhone", response.Message);
                View.OnUpdateView("Secure_UpdatePhone", ClientConfig.UserInfo.PHONE);
            }
        }

        void Request_GetListVipACC2(params object[] param)
        {
            Send(new ACC2_Request(), OnResponse_GetListVipACC2);
        }

        IEnumerator OnResponse_GetListVipACC2(string codeRun, Dictionary<byte, object> data)
        {
            ACC2_Response response = new ACC2_Response(data);
            if (Accepted(response))
            {
                // Level and points are stored before Home_UpdateVipInforBottom, which carries no
                // values.
                ClientConfig.UserInfo.VIP = response.VipId;
                ClientConfig.UserInfo.VIP_POINT = response.VipPoint;
                View.OnUpdateView("Vip_UpdateVipInfor", response.VipId, response.VipPoint);
                // Wrapped in an object[] so the array arrives as one parameter instead of becoming
                // the params array itself; a missing list becomes empty.
                View.OnUpdateView("Vip_UpdateVipDetails", new object[] { response.VipDetails ?? new VipDetail[0] });
                View.OnUpdateView("Home_UpdateVipInforBottom");
            }
            yield return null;
        }

        void Request_SubmitDepositACC3(params object[] param)
        {
            Send(new ACC3_Request() { Cash = (long)param[0] }, OnResponse_SubmitDepositACC3);
        }

        IEnumerator OnResponse_SubmitDepositACC3(string codeRun, Dictionary<byte, object> data)
        {
            ACC3_Response response = new ACC3_Response(data);
            if (Accepted(response))
            {
                // Deposit and withdrawal both answer with the new wallet and safebox balances, so
                // both share UpdateSafebox.
                UpdateSafebox(response.Cash, response.CashSafe, response.Message);
            }
            yield return null;
        }

        void Request_SubmitWithdrawACC4(params object[] param)
        {
            // Withdrawing takes an int OTP as the second value; depositing takes none.
            Send(new ACC4_Request() { Cash = (long)param[0], Otp = (int)param[1] }, OnResponse_SubmitWithdrawACC4);
        }

        IEnumerator OnResponse_SubmitWithdrawACC4(string codeRun, Dictionary<byte, object> data)
        {
            ACC4_Response response = new ACC4_Response(data);
            if (Accepted(response))
            {
                UpdateSafebox(response.Cash, response.CashSafe, response.Message);
            }
            yield return null;
        }

        void UpdateSafebox(long cash, long cashSafe, string message)
        {
            // Both balances are stored before the refreshes, since Home_UpdateUserMoney carries no
            // amounts.
            ClientConfig.UserInfo.CASH = cash;
            ClientConfig.UserInfo.CASH_SAFE = cashSafe;
            View.OnUpdateView("Safebox_UpdateInfor", message ?? string.Empty);
            View.OnUpdateView("Home_UpdateUserMoney");
        }

        /// <summary>
        /// "" asks for the code on the account's own phone; with no phone linked the player is
        /// sent to the secure tab to link one.
        /// </summary>
        void Request_GetOtpACC6(params object[] param)
        {
            string phone = (string)param[0];
            // The phone is captured so the answer can tell a request for the account's own phone
            // from one for a typed number.
            Network.Network.SendOperation(new ACC6_Request() { Phone = phone }, new DataListener((codeRun, data) => OnResponse_GetOtpACC6(data, phone)));
        }

        IEnumerator OnResponse_GetOtpACC6(Dictionary<byte, object> data, string phone)
        {
            ACC6_Response response = new ACC6_Response(data);
            // Example: an error answer to a request with an empty phone, on an account with no
            // phone in UserInfo, gives noPhone true and leads to linking a phone. The same error
            // with a phone typed, or with a phone on file, only shows the error dialog.
            bool noPhone = response.ErrorCode != 0 && string.IsNullOrEmpty(phone) && string.IsNullOrEmpty(ClientConfig.UserInfo.PHONE);
            // Errors and successes both reach the view: ErrorMsg on an error, Message otherwise.
            View.OnUpdateView(noPhone ? "ShowMessageAndUpdatePhone" : "ShowErrorDialog", response.ErrorCode != 0 ? response.ErrorMsg : response.Message);
            yield return null;
        }

        void Request_GetExchageHistoryCOU2(params object[] param)
        {
            Send(new COU2_Request(), OnResponse_GetExchageHistoryCOU2);
        }

        IEnumerator OnResponse_GetExchageHistoryCOU2(string codeRun, Dictionary<byte, object> data)
        {
            COU2_Response response = new COU2_Response(data);
            if (Accepted(response))
            {
                // Each history list is wrapped like the VIP details and replaced by an empty array
                // when missing, so the view gets one array parameter rather than null.
                View.OnUpdateView("History_ShowExchangeHistories", new object[] { response.Items ?? new CashoutHistory[0] });
            }
            yield return null;
        }

        void Request_GetChargingHistoryPAY20(params object[] param)
        {
            Send(new PAY20_Request(), OnResponse_GetChargingHistoryPAY20);
        }

        IEnumerator OnResponse_GetChargingHistoryPAY20(string codeRun, Dictionary<byte, object> data)
        {
            PAY20_Response response = new PAY20_Response(data);
            if (Accepted(response))
            {
                View.OnUpdateView("History_ShowChargingHistories", new object[] { response.Histories ?? new ChargingHistory[0] });
            }
            yield return null;
        }

        void Request_GetTransferHistoryACC50(params object[] param)
        {
            Send(new ACC50_Request(), OnResponse_GetTransferHistoryACC50);
        }

        IEnumerator OnResponse_GetTransferHistoryACC50(string codeRun, Dictionary<byte, object> data)
        {
            ACC50_Response response = new ACC50_Response(data);
            if (Accepted(response))
            {
                View.OnUpdateView("History_ShowTransferHistories", new object[] { response.Histories ?? new GiveCashHistory[0] });
            }
            yield return null;
        }
    }
}
