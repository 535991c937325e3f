/*
 * Connects the slot screen to the game server and to account events pushed from it. UI events
 * named RequestRollCell, StartNetWork and RequestJackpot start the network or send a spin or
 * jackpot request for the current SlotData.BLIND. The coroutine response handlers then pass the
 * results to the view under fixed update names. The controller registers for ATH and ACC pushes
 * and handles ATH0 and ACC5 in HandlePush. ACC5 broadcasts CashChanged on the APP channel, which
 * is the message type HandleAppMessage turns into an UpdateCashChange view call.
 */
using System.Collections;
using System.Collections.Generic;
using Broadcast;
using CoreBase.Controller;
using GameProtocol;
using GameProtocol.ACC;
using GameProtocol.ATH;
using GameProtocol.GAM;
using GameProtocol.Pushs;
using GameProtocol.SLT;
using Interface;
using Listener;
using Utilities.Custom;
using View.GamePlay.Slot;
using AppConfig;
using Network;

namespace Controller.GamePlay.Slot
{
    public class SlotAngryBirdController : ScreenController
    {
        public SlotAngryBirdController(IView view) : base(view)
        {
        }

        protected override void HandleAppMessage(MessageType Type, object Msg)
        {
            base.HandleAppMessage(Type, Msg);
            // Only CashChanged is acted on. The base class is called first for every message.
            switch (Type)
            {
                case MessageType.CashChanged:
                    View.OnUpdateView("UpdateCashChange");
                    break;
            }
        }

        protected override void HandleNetworkDeath(object Msg)
        {
            base.HandleNetworkDeath(Msg);
        }

        protected override void HandleNetworkDisconnect(object Msg)
        {
            base.HandleNetworkDisconnect(Msg);
        }

        protected override void HandleNetworkLostSession(object Msg)
        {
            base.HandleNetworkLostSession(Msg);
        }

        protected override void HandleNetworkConnected(object Msg)
        {
            base.HandleNetworkConnected(Msg);
        }

        #region  controller
        public override void StartController()
        {
            base.StartController();
            RegisterEvent();
        }
        public override void StopController()
        {
            base.StopController();
        }
        #endregion

        protected override void RegisterPushHandlers()
        {
            base.RegisterPushHandlers();
            // The controller is also added as a messenger for MessageCode.APP.
            // UnregisterPushHandlers removes all three registrations together.
            PushManager.Instance.RegisterPushHandler("ATH", this);
            PushManager.Instance.RegisterPushHandler("ACC", this);
           
            BroadcastReceiver.Instance.AddMessenger(MessageCode.APP, this);
        }

        public override void UnregisterPushHandlers()
        {
            base.UnregisterPushHandlers();
            PushManager.Instance.UnRegisterPushHandler("ATH", this);
            PushManager.Instance.UnRegisterPushHandler("ACC", this);
            
            BroadcastReceiver.Instance.RemoveMessenger(MessageCode.APP, this);
        }

        protected override void RegisterMessengers()
        {
            base.RegisterMessengers();
        }

        protected override void UnregisterMessengers()
        {
            base.UnregisterMessengers();
        }

        #region  xử lí event, get, set
        private void RegisterEvent()
        {
            // The view raises these handlers by their method names.
            RegisterEventHandler(RequestRollCell);
            RegisterEventHandler(StartNetWork);
            RegisterEventHandler(RequestJackpot);
        }

        private void RequestRollCell(object[] param)
        {
            DataListener dataListener =
                new DataListener(HandleResponseRollCellResult);
            // The stake is read from SlotData.BLIND when the request is built.
            SLT2_Request request = new SLT2_Request
            {
                Blind = SlotData.BLIND
            };
            Network.Network.SendOperation(request, dataListener);
        }

        private void StartNetWork(object[] param)
        {
            // Lets the view start the network connection through the same event path as the
            // requests.
            Network.Network.StartNetwork();
        }

        private void RequestJackpot(object[] param)
        {
            DataListener dataListener =
                new DataListener(HandleResponseJackpot);
            SLT0_Request request = new SLT0_Request()
            {
                Blind = SlotData.BLIND,
                GameId = AppConfig.GameConfig.GameID.CURRENT_GAME_ID
            };
            Network.Network.SendOperation(request, dataListener);
        }

        #endregion

        #region  response

        private IEnumerator HandleResponseRollCellResult(string coderun, Dictionary<byte, object> data)
        {
            SLT2_Response response = new SLT2_Response(data);
            // A nonzero ErrorCode shows ErrorMsg and skips the result, so each spin response sends
            // the view either ShowErrorRollCell or ShowResultGame, never both.
            if (response.ErrorCode != 0)
            {
                View.OnUpdateView("ShowErrorRollCell", response.ErrorMsg);
                yield break;
            }
            // The view receives these as one parameter array in this order: win cash, main slots,
            // win lines, win type, sub slots, current cash.
            View.OnUpdateView("ShowResultGame",response.WinCash, response.MainSlots,response.WinLines,
                response.WinType,response.SubSlots,response.CurrentCash);
            yield return null;
        }

        private IEnumerator HandleResponseJackpot(string coderun, Dictionary<byte, object> data)
        {
            SLT0_Response response = new SLT0_Response(data);
            // Jackpot and IconEvent are passed straight to the view.
            View.OnUpdateView("ShowJackPot",response.Jackpot,response.IconEvent);
            yield return null;
        }
        #endregion

        #region Push
        public override IEnumerator HandlePush(string coderun, Dictionary<byte, object> data)
        {
            switch (coderun)
            {
                case "ATH0":
                    // The handlers run as separate coroutines on MonoInstance.Instance, so
                    // HandlePush itself finishes after a single yield. Codes other than ATH0 and
                    // ACC5 are ignored.
                    MonoInstance.Instance.StartCoroutine(OnPush_LoginOnOtherDeviceATH0(data));
                    break;
                case "ACC5":
                    MonoInstance.Instance.StartCoroutine(PushACC5ADDKOIN(data));
                    break;
                default:
                    break;
            }
            yield return null;
        }
        private IEnumerator OnPush_LoginOnOtherDeviceATH0(Dictionary<byte, object> data)
        {
            ATH0_Push push = new ATH0_Push(data);
            // Unregistering happens before the view update, so this controller drops its ATH and
            // ACC push and APP broadcast registrations once a login on another device is reported.
            UnregisterPushHandlers();
            View.OnUpdateView("OnLoginOnOtherDeviceATH0", push.Message);
            yield return null;
        }
        private IEnumerator PushACC5ADDKOIN(Dictionary<byte, object> data)
        {
            ACC5_Push push = new ACC5_Push(data);
            // The cash is stored before the broadcast, so code that reads UserInfo.CASH on
            // CashChanged sees the pushed value.
            ClientConfig.UserInfo.CASH = push.Cash;
            View.OnUpdateView("ShowNoti", push.Message);
            BroadcastReceiver.Instance.BroadcastMessage(MessageCode.APP, MessageType.CashChanged, null);
            yield return null;
        }
        #endregion
    }
}
