/*
 * Fetches the player's slot round history from the server and hands it to the history view. A
 * RequestHistory UI event sends an SLT3 request. The response handler caches the returned
 * Slot3History array and pushes it to the view as ShowListHistory. A later ShowDetail event picks
 * one cached entry by its list index, so it relies on a history response having arrived first.
 */
using System.Collections;
using System.Collections.Generic;
using CoreBase.Controller;
using GameProtocol;
using GameProtocol.SLT;
using Interface;
using Listener;
using Network;

namespace Controller.GamePlay.Slot
{
    public class HistoryAngryBirdController : ScreenController
    {
        private  Slot3History[] slot3Historys;
        public HistoryAngryBirdController(IView view) : base(view)
        {
        }

        public override void StartController()
        {
            base.StartController();
            // Handlers are registered by method, and the view raises them with the matching
            // strings "RequestHistory" and "ShowDetail".
            RegisterEventHandler(RequestHistory);
            RegisterEventHandler(ShowDetail);
        }

        public override void StopController()
        {
            base.StopController();
        }

        private void RequestHistory(object[] param)
        {
            DataListener dataListener = new DataListener(HandlerResponseHistory);
            SLT3_Request request = new SLT3_Request();
            Network.Network.SendOperation(request, dataListener);
        }

        private void ShowDetail(object[] param)
        {
            var index = (int) param[0];
            // The index is the position of the row the player clicked. Values outside the cached
            // array are dropped.
            if (index < 0 || index >= slot3Historys.Length)
                return;
            View.OnUpdateView("ShowDetail",slot3Historys[index]);
        }

        private IEnumerator HandlerResponseHistory(string coderun, Dictionary<byte, object> data)
        {
            SLT3_Response response = new SLT3_Response(data);
            // On a nonzero ErrorCode, both the earlier cache and the list on screen stay as they
            // were.
            if (response.ErrorCode != 0)
                yield break;
            slot3Historys = response.Histories;
            View.OnUpdateView("ShowListHistory",slot3Historys);
            yield return null;
        }
    }
}
