/*
 * Fetches the statistics data for the popup. The view raises "RequestList_MBS4", whose name
 * matches the handler registered below; that handler sends an MBS4 request. The response coroutine
 * parses the reply into MBS4_Response and hands its Histories to the view under "Response_MBS4",
 * which is the name of the view's registered update method.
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
    public class TrenDuoiPopupSoiCauController : UIController
    {
        public TrenDuoiPopupSoiCauController(Interface.IView view)
            : base(view)
        {
        }

        public override void StartController()
        {
            base.StartController();

            RegisterEventHandler(new DlgHandleUIEvent(RequestList_MBS4));
        }

        private void RequestList_MBS4(params object[] param)
        {
            var request = new MBS4_Request();
            var listener = new DataListener(OnResponse_ListMBS4);
            Network.Network.SendOperation(request, listener);
        }

        private IEnumerator OnResponse_ListMBS4(string coderun, Dictionary<byte, object> data)
        {
            var response = new MBS4_Response(data);

            View.OnUpdateView("Response_MBS4", response.Histories);
            yield return null;
        }
    }
}
