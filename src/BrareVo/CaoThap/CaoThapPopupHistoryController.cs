using System.Collections;
using System.Collections.Generic;
using CoreBase.Controller;
using GameProtocol.HOL;
using Listener;

namespace BrareVo.CaoThap
{
    /// <summary>
    /// Loads the player's Cao Thap plays for the history popup.
    /// </summary>
    public class CaoThapPopupHistoryController : UIController
    {
        public CaoThapPopupHistoryController(Interface.IView view) : base(view)
        {
        }

        public override void StartController()
        {
            base.StartController();
            RegisterEventHandler(RequestList_HOL3);
        }

        void RequestList_HOL3(params object[] param)
        {
            Network.Network.SendOperation(new HOL3_Request(), new DataListener(OnResponse_ListHOL3));
        }

        /// <summary>
        /// Histories is passed as the params argument itself; the popup casts it back.
        /// </summary>
        IEnumerator OnResponse_ListHOL3(string coderun, Dictionary<byte, object> data)
        {
            HOL3_Response response = new HOL3_Response(data);
            View.OnUpdateView("Response_HOL3", response.Histories);
            yield return null;
        }
    }
}
