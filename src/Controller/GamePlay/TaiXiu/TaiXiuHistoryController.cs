/*
 * Fetches betting history for the table. One view event sends a BSF7 request and another a BSF8
 * request, neither carrying arguments, and each response is turned into view updates. The history
 * response feeds the view one entry per call in array order, while the detail response hands over
 * its whole array in one call. A nonzero error code in either response shows nothing.
 */
namespace Controller.GamePlay.TaiXiu
{
    using CoreBase.Controller;
    using GameProtocol;
    using GameProtocol.BSF;
    using Interface;
    using Listener;
    using System.Collections;
    using System.Collections.Generic;

    public class TaiXiuHistoryController : UIController
    {
        public TaiXiuHistoryController(IView view) : base(view)
        {
        }

        public override void StartController()
        {
            base.StartController();
            this.RegisterEventHandler(new DlgHandleUIEvent(this.RequestHistory));
            this.RegisterEventHandler(new DlgHandleUIEvent(this.GetDetail));
        }

        public override void StopController()
        {
            base.StopController();
        }

        private void RequestHistory(object[] param)
        {
            // The view's params are ignored, so the request carries no filter.
            DataListener listener = new DataListener(new HandleResponse(this.HandlerResponseHistory));
            BSF7_Request oper = new BSF7_Request();
            Network.Network.SendOperation(oper, listener);
        }

        private void GetDetail(object[] param)
        {
            DataListener listener = new DataListener(new HandleResponse(this.HandlerResponseDetail));
            BSF8_Request oper = new BSF8_Request();
            Network.Network.SendOperation(oper, listener);
        }

        private IEnumerator HandlerResponseHistory(string coderun, Dictionary<byte, object> data)
        {
            BSF7_Response response = new BSF7_Response(data);
            if (response.ErrorCode != 0)
            {
                yield break;
            }
            int lenght = response.Histories.Length;
            int i = 0;
            while (i < lenght)
            {
                this.View.OnUpdateView("ShowHistory", new object[] { response.Histories[i] });
                i++;
            }
            yield return null;
        }

        private IEnumerator HandlerResponseDetail(string coderun, Dictionary<byte, object> data)
        {
            BSF8_Response response = new BSF8_Response(data);
            if (response.ErrorCode != 0)
            {
                yield break;
            }
            // Unlike ShowHistory, the detail view receives the whole array at once and builds
            // every row from it.
            this.View.OnUpdateView("ShowDetail", new object[1] {response.Histories});
            yield return null;
        }
    }
}
