using System;
using System.Collections;
using System.Collections.Generic;
using CoreBase.Controller;
using GameProtocol.HOL;
using GameProtocol.SLT;
using Listener;
using Network;

namespace BrareVo.CaoThap
{
    /// <summary>
    /// Cao Thap's requests: the round left open (HOL0), a new round (HOL1), a guess or taking the
    /// winnings (HOL2) and the jackpot (SLT0); the round closed by the server's timer comes as the
    /// HOL5 push. Responses go to the panel whole, which checks their ErrorCode.
    /// </summary>
    public class CaoThapController : UIController
    {
        public CaoThapController(Interface.IView view) : base(view)
        {
        }

        public override void StartController()
        {
            base.StartController();
            RegisterEventHandler(Request_HOL0);
            RegisterEventHandler(Request_HOL1);
            RegisterEventHandler(Request_HOL2);
            RegisterEventHandler(Request_UpdateJackpotSLT0);
            View.OnUpdateView("Response_ControllerStarted");
        }

        protected override void RegisterPushHandlers()
        {
            base.RegisterPushHandlers();
            PushManager.Instance.RegisterPushHandler("HOL", this);
        }

        public override void UnregisterPushHandlers()
        {
            base.UnregisterPushHandlers();
            PushManager.Instance.UnRegisterPushHandler("HOL", this);
        }

        void Request_HOL0(params object[] param)
        {
            Network.Network.SendOperation(new HOL0_Request(), new DataListener(OnResponse_HOL0));
        }

        IEnumerator OnResponse_HOL0(string codeRun, Dictionary<byte, object> data)
        {
            View.OnUpdateView("Response_HOL0", new HOL0_Response(data));
            yield return null;
        }

        /// <summary>
        /// param[0] is the stake.
        /// </summary>
        void Request_HOL1(params object[] param)
        {
            HOL1_Request request = new HOL1_Request()
            {
                Blind = Convert.ToInt64(param[0]),
            };
            Network.Network.SendOperation(request, new DataListener(OnResponse_HOL1));
        }

        IEnumerator OnResponse_HOL1(string codeRun, Dictionary<byte, object> data)
        {
            View.OnUpdateView("Response_HOL1", new HOL1_Response(data));
            yield return null;
        }

        /// <summary>
        /// param[0] is 2 for higher, 1 for lower, 0 to take the winnings.
        /// </summary>
        void Request_HOL2(params object[] param)
        {
            HOL2_Request request = new HOL2_Request()
            {
                Choose = (byte)param[0],
            };
            Network.Network.SendOperation(request, new DataListener(OnResponse_HOL2));
        }

        IEnumerator OnResponse_HOL2(string codeRun, Dictionary<byte, object> data)
        {
            View.OnUpdateView("Response_HOL2", new HOL2_Response(data));
            yield return null;
        }

        /// <summary>
        /// Asks for the jackpot of this game at the given stake; the panel takes it as a long.
        /// </summary>
        void Request_UpdateJackpotSLT0(params object[] param)
        {
            SLT0_Request request = new SLT0_Request()
            {
                Blind = Convert.ToInt32(param[0]),
                GameId = "CAO_THAP",
            };
            Network.Network.SendOperation(request, new DataListener(OnResponse_UpdateJackpotSLT0));
        }

        IEnumerator OnResponse_UpdateJackpotSLT0(string codeRun, Dictionary<byte, object> data)
        {
            SLT0_Response response = new SLT0_Response(data);
            if (response.ErrorCode == 0)
            {
                View.OnUpdateView("Response_UpdateJackpotSLT0", response.Jackpot);
            }
            yield return null;
        }

        public override IEnumerator HandlePush(string coderun, Dictionary<byte, object> data)
        {
            if (coderun == "HOL5")
            {
                View.OnUpdateView("Push_HOL5", new HOL5_Push(data));
            }
            yield return null;
        }
    }
}
