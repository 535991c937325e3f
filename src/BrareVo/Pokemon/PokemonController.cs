/*
 * Controller for the slot screen. It registers handlers for bet change, spin, demo spin and
 * jackpot refresh. Each handler becomes a network request or a local result, and the parsed
 * response goes to the view through OnUpdateView under a string key. Server pushes with the ATH
 * and ACC codes are registered and routed by HandlePush to one coroutine per code. The
 * network-state overrides only call the base class, except that a reconnect also tells the view to
 * reset the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoreBase.Controller;
using Network;

namespace BrareVo.Pokemon
{
    public class PokemonController : ScreenController
    {
        public PokemonController(Interface.IView view) : base(view) {}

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

        public override void StartController()
        {
            // The view is told the controller has started only after every request handler is
            // registered, so requests it sends right away can be handled.
            base.StartController();

            RegisterEventHandler(Request_ChangeBet);
            RegisterEventHandler(Request_SpinSLF2);
            RegisterEventHandler(Request_TestSpinSLF2);
            RegisterEventHandler(Request_UpdateJackpotSLT0);

            View.OnUpdateView("Response_ControllerStarted");
        }

        protected override void HandleNetworkReconnected(object Msg)
        {
            base.HandleNetworkReconnected(Msg);
            // After the base reconnect handling, the view is asked to rebuild its game state.
            View.OnUpdateView("ResetGame");
        }

        protected override void RegisterPushHandlers()
        {
            base.RegisterPushHandlers();
            // UnregisterPushHandlers below removes the same two codes.
            PushManager.Instance.RegisterPushHandler("ATH", this);
            PushManager.Instance.RegisterPushHandler("ACC", this);
        }

        public override void UnregisterPushHandlers()
        {
            base.UnregisterPushHandlers();
            PushManager.Instance.UnRegisterPushHandler("ATH", this);
            PushManager.Instance.UnRegisterPushHandler("ACC", this);

        }

        public override IEnumerator HandlePush(string coderun, Dictionary<byte, object> data)
        {
            // Each known push runs as a coroutine on the shared MonoInstance and is awaited before
            // this coroutine ends. Any other code is ignored.
            switch (coderun)
            {
                case "ATH0":
                {
                    yield return global::Utilities.Custom.MonoInstance.Instance.StartCoroutine(HandlerPush_ATH0(coderun, data));
                    break;
                }

                case "ACC5":
                    {
                        yield return global::Utilities.Custom.MonoInstance.Instance.StartCoroutine(HandlerPush_ACC5(coderun, data));
                        break;
                    }
            }
            yield return null;
        }

        private IEnumerator HandlerPush_ATH0(string coderun, Dictionary<byte,object> data)
        {
            GameProtocol.ATH.ATH0_Push push = new GameProtocol.ATH.ATH0_Push(data);
            // After an ATH0 push, this controller stops receiving ATH and ACC pushes before the
            // message reaches the view.
            UnregisterPushHandlers();
            View.OnUpdateView("Push_ATH0", push.Message);
            yield return null;
        }

        private IEnumerator HandlerPush_ACC5(string coderun, Dictionary<byte,object> data)
        {
            GameProtocol.ACC.ACC5_Push push = new GameProtocol.ACC.ACC5_Push(data);
            View.OnUpdateView("Push_ACC5", push.Cash, push.Message);
            // Besides updating this view, an app-wide CashChanged broadcast is sent, so other
            // listeners can refresh the balance.
            Broadcast.BroadcastReceiver.Instance.BroadcastMessage(Broadcast.MessageCode.APP, Broadcast.MessageType.CashChanged);
            yield return null;
        }

        private void Request_ChangeBet(params object[] param)
        {
            View.OnUpdateView("Response_ChangeBet");
        }

        private void Request_SpinSLF2(params object[] param)
        {
            // param[0] may be any value Convert.ToInt32 accepts. param[1] must be a byte array of
            // the chosen lines, or the cast throws InvalidCastException.
            int blind = Convert.ToInt32(param[0]);
            byte[] lines = (byte[])param[1];
            
            GameProtocol.SLF.SLF2_Request SLF2Request = new GameProtocol.SLF.SLF2_Request()
            {
                Blind = blind,
                Lines = lines
            };

            Listener.DataListener listener = new Listener.DataListener(OnResponse_SpinSLF2);
            // The reply arrives later through OnResponse_SpinSLF2, which parses it and passes it
            // to the view as Response_SpinSLF2.
            Network.Network.SendOperation(SLF2Request, listener);
        }

        private IEnumerator OnResponse_SpinSLF2(string coderun, Dictionary<byte,object> data)
        {
            GameProtocol.SLF.SLF2_Response response = new GameProtocol.SLF.SLF2_Response(data);
            View.OnUpdateView("Response_SpinSLF2", response);
            yield return null;
        }
        
        private void Request_UpdateJackpotSLT0(params object[] param)
        {
            int blind = Convert.ToInt32(param[0]);
            
            // The game id is fixed, so only this game's jackpot at the given blind is requested.
            GameProtocol.SLT.SLT0_Request SLT0Request = new GameProtocol.SLT.SLT0_Request()
            {
                Blind = blind,
                GameId = "SLOT5"
            };

            Listener.DataListener listener = new Listener.DataListener(OnResponse_UpdateJackpotSLT0);
            Network.Network.SendOperation(SLT0Request, listener);
        }

        private IEnumerator OnResponse_UpdateJackpotSLT0(string coderun, Dictionary<byte, object> data)
        {
            GameProtocol.SLT.SLT0_Response response = new GameProtocol.SLT.SLT0_Response(data);
            View.OnUpdateView("Response_UpdateJackpotSLT0", response);
            yield return null;
        }

        private void Request_TestSpinSLF2(params object[] param)
        {
            int blind = Convert.ToInt32(param[0]);
            byte[] lines = (byte[])param[1];

            // Unlike Request_SpinSLF2, no request is sent. The result comes from PokemonSpinDemo
            // right away and reaches the view under its own key, Response_TestSpinSLF2, within the
            // same call.
            GameProtocol.SLF.SLF2_Response response = PokemonSpinDemo.GetInstance().GetResult(blind, lines);
            View.OnUpdateView("Response_TestSpinSLF2", response);
        }
    }
}
