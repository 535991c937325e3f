/*
 * Runs the lobby screen's server traffic. It registers a handler for each view request, listens
 * for the APP message and the ATH, ACC and MSG pushes, and turns each answer into a named
 * View.OnUpdateView call. On start it either reuses a live connection or starts the network. Every
 * connect or reconnect asks for the UDT0 settings, whose answer stores feature flags in
 * ClientConfig.UserInfo before the view is told it is connected. A successful login is kept in
 * Network.Network.Login. A reconnect runs its dictionary through the login handler with again set,
 * so money and VIP refresh, or a refusal logs the player out.
 */
using System.Collections;
using System.Collections.Generic;
using AppConfig;
using Base;
using Broadcast;
using CoreBase.Controller;
using GameProtocol.ACC;
using GameProtocol.ATH;
using GameProtocol.EVN;
using GameProtocol.MSG;
using GameProtocol.UDT;
using Listener;
using Network;
using UnityEngine;
using Utilities.Custom;

namespace BrareVo.Home.Controller
{
    /// <summary>
    /// Controller of the lobby: the game list, log in and out, register, the login popups, and the
    /// account, cash and ticker pushes. It starts the network and asks for the screen's data on
    /// every connection.
    /// </summary>
    public class HomeController : ScreenController
    {
        public HomeController(Interface.IView view) : base(view)
        {
        }

        public override void StartController()
        {
            base.StartController();
            // These are the handlers the view raises. Request_LoginATH0, Request_LoginFacebookATH5
            // and Request_RegisterATH1 read their params by position and cast them directly.
            RegisterEventHandler(Request_GetListGameATH8);
            RegisterEventHandler(Request_LoginATH0);
            RegisterEventHandler(Request_LoginFacebookATH5);
            RegisterEventHandler(Request_RegisterATH1);
            RegisterEventHandler(Request_GetCaptchaATH6);
            RegisterEventHandler(Request_LogoutATH2);
            RegisterEventHandler(Request_EVN1);

            // CONNECTED, RECONNECTED and READY all count as a live link. Any other state starts
            // the network, and the settings are then asked for in HandleNetworkConnected.
            ClientState state = Network.Network.State;
            if (state == ClientState.CONNECTED || state == ClientState.RECONNECTED || state == ClientState.READY)
            {
                // Back from another scene: the connection and the login are still there.
                RequestSettingsUDT0();
                // Only a logged-in player needs the header redrawn here; a refused re-login sends
                // the same update with false.
                if (ClientConfig.UserInfo.IS_LOGGED_IN)
                {
                    View.OnUpdateView("ReModifyHeaderLayout", false);
                }
            }
            else
            {
                Network.Network.StartNetwork();
            }
        }

        protected override void RegisterMessengers()
        {
            base.RegisterMessengers();
            // APP messages arrive in HandleAppMessage. The Unregister methods remove each
            // registration made here, so the pairs must be kept in step.
            BroadcastReceiver.Instance.AddMessenger(MessageCode.APP, this);
        }

        protected override void UnregisterMessengers()
        {
            base.UnregisterMessengers();
            BroadcastReceiver.Instance.RemoveMessenger(MessageCode.APP, this);
        }

        protected override void RegisterPushHandlers()
        {
            base.RegisterPushHandlers();
            // These push codes are routed to HandlePush by their coderun.
            PushManager.Instance.RegisterPushHandler("ATH", this);
            PushManager.Instance.RegisterPushHandler("ACC", this);
            PushManager.Instance.RegisterPushHandler(AppConfig.GameConfig.RequestCode.MSG, this);
        }

        public override void UnregisterPushHandlers()
        {
            base.UnregisterPushHandlers();
            PushManager.Instance.UnRegisterPushHandler("ATH", this);
            PushManager.Instance.UnRegisterPushHandler("ACC", this);
            PushManager.Instance.UnRegisterPushHandler(AppConfig.GameConfig.RequestCode.MSG, this);
        }

        protected override void HandleNetworkConnected(object Msg)
        {
            base.HandleNetworkConnected(Msg);
            RequestSettingsUDT0();
        }

        protected override void HandleNetworkReconnected(object Msg)
        {
            base.HandleNetworkReconnected(Msg);
            if (Msg is Dictionary<byte, object>)
            {
                // A dictionary message is handled as the answer to the stored login. It uses the
                // request kept in Network.Network.Login and the saved login type, with again true.
                MonoInstance.Instance.StartCoroutine(OnResponse_LoginATH0((Dictionary<byte, object>)Msg, (ATH0_Request)Network.Network.Login, ClientConfig.UserInfo.LOGIN_TYPE, true));
            }
            // Settings are asked for on every reconnect, whatever the message was.
            RequestSettingsUDT0();
        }

        /// <summary>
        /// The server's settings for this connection (cash-out and agencies open, the OTP fee notice,
        /// the terms page); the screen then asks for its data.
        /// </summary>
        void RequestSettingsUDT0()
        {
            Network.Network.SendOperation(new UDT0_Request(), new DataListener(OnResponse_SettingsUDT0));
        }

        IEnumerator OnResponse_SettingsUDT0(string coderun, Dictionary<byte, object> data)
        {
            UDT0_Response response = new UDT0_Response(data);
            ClientConfig.UserInfo.IS_ACTIVE_EXCHANGE = response.IsExChange;
            ClientConfig.UserInfo.IS_ACTIVE_AGENCY = response.IsDistributor;
            ClientConfig.UserInfo.FEE_OTP_MSG = response.FeeOTPMessage;
            // The terms URL is stored in DataDispatcher under HOME and POLICY, not shown directly.
            DataDispatcher.Instance().PutExtra(AppConfig.GameConfig.KeyDatadispatcher.HOME, AppConfig.GameConfig.KeyDatadispatcher.POLICY, response.PolicyUrl);
            // The view hears of the connection only after the flags are stored, so whatever it
            // does next sees the new values.
            View.OnUpdateView("OnConnectedSuccess");
            yield return null;
        }

        protected override void HandleAppMessage(MessageType Type, object Msg)
        {
            // Only CashChanged is handled; other app messages are ignored.
            if (Type == MessageType.CashChanged)
            {
                View.OnUpdateView("UpdateCashAfterReceive");
            }
        }

        public override IEnumerator HandlePush(string coderun, Dictionary<byte, object> data)
        {
            switch (coderun)
            {
                case "ATH0":
                    // Another device has logged in, so the stored login is dropped and no longer
                    // kept for a new connection.
                    Network.Network.Login = null;
                    View.OnUpdateView("OnLoginOnOtherDeviceATH0", new ATH0_Push(data).Message);
                    break;
                case "ACC5":
                    ACC5_Push push = new ACC5_Push(data);
                    // The pushed cash replaces the stored value outright. A non-empty message is
                    // shown as well.
                    ClientConfig.UserInfo.CASH = push.Cash;
                    View.OnUpdateView("UpdateCashAfterReceive");
                    if (!string.IsNullOrEmpty(push.Message))
                    {
                        View.OnUpdateView("ShowErrorDialog", push.Message);
                    }
                    break;
                case "MSG2":
                    string[] chats = new MSG2_Push(data).Chats;
                    // Null chats are dropped, but an empty array still goes to the view.
                    if (chats != null)
                    {
                        View.OnUpdateView("OnGetBroadCastMSG2", chats);
                    }
                    break;
            }
            yield return null;
        }

        void Request_GetListGameATH8(params object[] param)
        {
            Network.Network.SendOperation(new ATH8_Request(), new DataListener(OnResponse_GetListGameATH8));
        }

        /// <summary>
        /// The list is polled, so an error is skipped until the next poll.
        /// </summary>
        IEnumerator OnResponse_GetListGameATH8(string codeRun, Dictionary<byte, object> data)
        {
            ATH8_Response response = new ATH8_Response(data);
            if (response.ErrorCode == 0 && response.Games != null)
            {
                // The Games list is wrapped so that it arrives as one argument rather than
                // spreading into the params list.
                View.OnUpdateView("DisplayListGame", new object[] { response.Games });
            }
            yield return null;
        }

        void Request_LoginATH0(params object[] param)
        {
            ATH0_Request request = new ATH0_Request()
            {
                Username = (string)param[0],
                Password = (string)param[1],
            };
            ClientConfig.UserInfo.LoginType type = (ClientConfig.UserInfo.LoginType)param[2];
            // The request and login type are captured so that the answer can store them. The again
            // flag is false for a login the player started.
            Network.Network.SendOperation(request, new DataListener((codeRun, data) => OnResponse_LoginATH0(data, request, type, false)));
        }

        /// <summary>
        /// Keeps the account in UserInfo, and the login in Network for a new connection. A login
        /// again after a reconnect only refreshes the money and VIP shown; when it is refused the
        /// player is logged out.
        /// </summary>
        IEnumerator OnResponse_LoginATH0(Dictionary<byte, object> data, ATH0_Request request, ClientConfig.UserInfo.LoginType type, bool again)
        {
            ATH0_Response response = new ATH0_Response(data);
            if (response.ErrorCode != 0)
            {
                // Only a refused re-login clears the account and header. A refused first login
                // just shows the error.
                if (again)
                {
                    Network.Network.Login = null;
                    ClientConfig.UserInfo.ClearUserInfo();
                    View.OnUpdateView("ReModifyHeaderLayout", false);
                }
                View.OnUpdateView("ShowErrorDialog", response.ErrorMsg);
                yield break;
            }
            // Only a successful login is kept for later reconnects. The user name is also saved in
            // PlayerPrefs under uname.
            Network.Network.Login = request;
            PlayerPrefs.SetString("uname", request.Username);
            ClientConfig.UserInfo.IS_LOGGED_IN = true;
            ClientConfig.UserInfo.LOGIN_TYPE = type;
            ClientConfig.UserInfo.USER_ID = response.UserId;
            ClientConfig.UserInfo.USERNAME = response.Username;
            ClientConfig.UserInfo.DISPLAY_NAME = response.Nickname;
            ClientConfig.UserInfo.AVATAR = response.Avatar;
            // A null phone number is stored as an empty string.
            ClientConfig.UserInfo.PHONE = response.PhoneNumber ?? string.Empty;
            ClientConfig.UserInfo.CASH = response.Cash;
            ClientConfig.UserInfo.CASH_SAFE = response.CashSafe;
            ClientConfig.UserInfo.VIP = response.VipId;
            ClientConfig.UserInfo.VIP_POINT = response.VipPoint;
            ClientConfig.UserInfo.TOTAL_SPIN = response.TotalSpin;
            // A re-login only refreshes the cash and VIP icon, while a first login tells the view
            // to switch to the logged-in state.
            if (again)
            {
                View.OnUpdateView("UpdateCashAfterReceive");
                View.OnUpdateView("UpdateVipIconBottom");
            }
            else
            {
                View.OnUpdateView("OnLoginSuccess");
            }
        }

        void Request_LoginFacebookATH5(params object[] param)
        {
            ATH5_Request request = new ATH5_Request()
            {
                FacebookID = (string)param[0],
                Fullname = (string)param[1],
                Firstname = (string)param[2],
                Lastname = (string)param[3],
                Avatar = (string)param[4],
            };
            Network.Network.SendOperation(request, new DataListener(OnResponse_LoginFacebookATH5));
        }

        IEnumerator OnResponse_LoginFacebookATH5(string codeRun, Dictionary<byte, object> data)
        {
            ATH5_Response response = new ATH5_Response(data);
            if (response.ErrorCode != 0)
            {
                View.OnUpdateView("ShowErrorDialog", response.ErrorMsg);
                yield break;
            }
            // The view receives the username and password the server returns; no account state is
            // stored here.
            View.OnUpdateView("OnRegisterFBSuccess", response.Username, response.Password);
        }

        void Request_RegisterATH1(params object[] param)
        {
            ATH1_Request request = new ATH1_Request()
            {
                Username = (string)param[0],
                Password = (string)param[1],
                Captcha = (string)param[2],
            };
            // The request is captured so that a success can hand the typed username and password
            // to the view.
            Network.Network.SendOperation(request, new DataListener((codeRun, data) => OnResponse_RegisterATH1(data, request)));
        }

        IEnumerator OnResponse_RegisterATH1(Dictionary<byte, object> data, ATH1_Request request)
        {
            ATH1_Response response = new ATH1_Response(data);
            if (response.ErrorCode != 0)
            {
                View.OnUpdateView("ShowErrorDialog", response.ErrorMsg);
                // The server has used the captcha up: a new one, as the view asks after its own refusals.
                Request_GetCaptchaATH6();
                yield break;
            }
            View.OnUpdateView("OnRegisterSuccess", response.Message, request.Username, request.Password);
        }

        void Request_GetCaptchaATH6(params object[] param)
        {
            Network.Network.SendOperation(new ATH6_Request(), new DataListener(OnResponse_GetCaptchaATH6));
        }

        IEnumerator OnResponse_GetCaptchaATH6(string codeRun, Dictionary<byte, object> data)
        {
            ATH6_Response response = new ATH6_Response(data);
            if (response.ErrorCode != 0)
            {
                View.OnUpdateView("ShowErrorDialog", response.ErrorMsg);
                yield break;
            }
            // The captcha value is passed to the view as received.
            View.OnUpdateView("ShowCaptchaImage", response.Captcha);
        }

        /// <summary>
        /// The view is already logged out; no answer is waited for.
        /// </summary>
        void Request_LogoutATH2(params object[] param)
        {
            // The login is dropped before sending so it is not kept for a reconnect. The null
            // listener means any answer is ignored.
            Network.Network.Login = null;
            Network.Network.SendOperation(new ATH2_Request(), null);
        }

        void Request_EVN1(params object[] param)
        {
            Network.Network.SendOperation(new EVN1_Request(), new DataListener(OnResponse_EVN1));
        }

        IEnumerator OnResponse_EVN1(string codeRun, Dictionary<byte, object> data)
        {
            EVN1_Response response = new EVN1_Response(data);
            if (response.ErrorCode != 0)
            {
                View.OnUpdateView("ShowErrorDialog", response.ErrorMsg);
                yield break;
            }
            // Null events become an empty array. The cast to object[] lets the array fill the
            // params list itself, so each Popup is its own argument.
            View.OnUpdateView("DisplayPopupEVN1", (object[])(response.Events ?? new Popup[0]));
        }
    }
}
