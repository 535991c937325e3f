/*
 * Fetches the history list for the popup. The view raises the "RequestList_MBS3" UI event, whose
 * name matches the handler registered below; that handler sends an MBS3 request with a listener.
 * The response coroutine parses the reply into MBS3_Response and passes its Histories to the view
 * under "Response_MBS3", which is the name of the method the view registers for updates.
 */
using CoreBase.Controller;
using GameProtocol;
using GameProtocol.MBS;
using GameProtocol.XD;
using Listener;
using Network;
using System.Collections;
using System.Collections.Generic;

namespace BrareVo.TrenDuoi
{
    public class TrenDuoiPopupHistoryController : UIController
    {
        public TrenDuoiPopupHistoryController(Interface.IView view)
            : base(view)
        {
        }

        public override void StartController()
        {
            base.StartController();

            RegisterEventHandler(new DlgHandleUIEvent(RequestList_MBS3));
        }

        private void RequestList_MBS3(params object[] param)
        {
            var request = new MBS3_Request();
            var listener = new DataListener(OnResponse_ListMBS3);
            Network.Network.SendOperation(request, listener);
        }

        private IEnumerator OnResponse_ListMBS3(string coderun, Dictionary<byte, object> data)
        {
            var response = new MBS3_Response(data);

            View.OnUpdateView("Response_MBS3", response.Histories);
            yield return null;
        }
    }
}
