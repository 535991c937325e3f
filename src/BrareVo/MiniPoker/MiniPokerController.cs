/*
 * Links the Mini Poker view to the server. View events run the registered Request_ handlers, which
 * either send a request or answer at once. Each network reply is wrapped in its response type and
 * passed back to the view under a "Response_" event name. StartController must run first, because
 * it registers the handlers and then announces "Response_ControllerStarted".
 */
namespace BrareVo.MiniPoker
{
    using CoreBase.Controller;
    using GameProtocol.MPK;
    using System.Collections;
    using Listener;
    using CoreBase;
    using System;
    using System.Collections.Generic;
    using GameProtocol.SLT;

    public class MiniPokerController : UIController
    {
        public MiniPokerController(Interface.IView view) : base(view)
        {
        }        

        public override void StartController()
        {
            base.StartController();

            RegisterEventHandler(Request_SpinMPK2);
            RegisterEventHandler(Request_ChangeBet);
            RegisterEventHandler(Request_UpdateJackpotSLT0);

            // This is sent only after all three handlers are registered, so the view can start
            // issuing spin and jackpot requests as soon as it gets this event.
            View.OnUpdateView("Response_ControllerStarted");
        }

        void Request_SpinMPK2(params object[] param)
        {
            // Convert.ToInt32 accepts a boxed int, long or numeric string here. An empty argument
            // array throws before any request is built.
            int blind = Convert.ToInt32(param[0]);
            MPK2_Request msg = new MPK2_Request()
            {
                Blind = blind,
            };
            DataListener listener = new DataListener(OnResponse_SpinMPK2);
            Network.Network.SendOperation(msg, listener);
        }

        /// <summary>
        /// Everything happens in the first coroutine step: the raw reply is parsed and the view is
        /// updated before the single yield.
        /// </summary>
        IEnumerator OnResponse_SpinMPK2(string coderun, Dictionary<byte, object> data)
        {
            MPK2_Response response = new MPK2_Response(data);
            View.OnUpdateView("Response_Spin", response);
            yield return null;
        }


        void Request_ChangeBet(params object[] param)
        {
            // A direct unboxing cast needs a boxed int exactly, unlike Convert.ToInt32 in the
            // other handlers; a long or string throws InvalidCastException. No server call is
            // made, and the view is only told to refresh.
            int changeIndex = (int)param[0];
            View.OnUpdateView("Response_ChangeBet");
        }

        void Request_UpdateJackpotSLT0(params object[] param)
        {
            int blind = Convert.ToInt32(param[0]);
            SLT0_Request msg = new SLT0_Request()
            {
                Blind = blind,
                GameId = "MINI_POKER"
            };
            DataListener listener = new DataListener(OnResponse_UpdateJackpotSLT0);
            Network.Network.SendOperation(msg, listener);
        }

        IEnumerator OnResponse_UpdateJackpotSLT0(string coderun, Dictionary<byte, object> data)
        {
            SLT0_Response response = new SLT0_Response(data);
            View.OnUpdateView("Response_UpdateJackpotSLT0", response);
            yield return null;
        }
    }
}
