using System.Collections;
using System.Collections.Generic;
using CoreBase.Controller;
using GameProtocol.MBS;
using Listener;
using Network;

namespace BrareVo.TrenDuoi
{
    /// <summary>
    /// Asks for the shared round's state (MBS1) and places bets (MBS2); hands the answers and the
    /// result push (MBS0) to the panel as they are.
    /// </summary>
    public class TrenDuoiController : UIController
    {
        public TrenDuoiController(Interface.IView view) : base(view)
        {
        }

        public override void StartController()
        {
            base.StartController();
            RegisterEventHandler(Request_MBS1);
            RegisterEventHandler(Request_MBS2);
        }

        protected override void RegisterPushHandlers()
        {
            base.RegisterPushHandlers();
            PushManager.Instance.RegisterPushHandler("MBS", this);
        }

        public override void UnregisterPushHandlers()
        {
            base.UnregisterPushHandlers();
            PushManager.Instance.UnRegisterPushHandler("MBS", this);
        }

        void Request_MBS1(params object[] param)
        {
            Network.Network.SendOperation(new MBS1_Request(), new DataListener(OnResponse_MBS1));
        }

        /// <summary>
        /// The panel reads the state with no error check, so a refused poll is skipped.
        /// </summary>
        IEnumerator OnResponse_MBS1(string codeRun, Dictionary<byte, object> data)
        {
            MBS1_Response response = new MBS1_Response(data);
            if (response.ErrorCode == 0)
            {
                View.OnUpdateView("Response_MBS1", response);
            }
            yield return null;
        }

        /// <summary>
        /// param[0] is the side (1 up, 0 down) and param[1] the stake.
        /// </summary>
        void Request_MBS2(params object[] param)
        {
            MBS2_Request request = new MBS2_Request()
            {
                Slot = (byte)param[0],
                CashBet = (long)param[1],
            };
            Network.Network.SendOperation(request, new DataListener(OnResponse_MBS2));
        }

        IEnumerator OnResponse_MBS2(string codeRun, Dictionary<byte, object> data)
        {
            View.OnUpdateView("Response_MBS2", new MBS2_Response(data));
            yield return null;
        }

        public override IEnumerator HandlePush(string coderun, Dictionary<byte, object> data)
        {
            if (coderun == "MBS0")
            {
                View.OnUpdateView("Push_MBS0", new MBS0_Push(data));
            }
            yield return null;
        }
    }
}
