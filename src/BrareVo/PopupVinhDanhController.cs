/*
 * Controller for a ranking list tied to one game id: once started, it handles RequestList_SLT4 by
 * sending an SLT4 request with that id through Network. The reply is wrapped in SLT4_Response, and
 * its Tops are passed to the view as Response_ListSLT4.
 */
using System.Collections;
using System.Collections.Generic;
using CoreBase.Controller;
using GameProtocol.SLT;
using Interface;
using DataListener = Listener.DataListener;
using Network;
using UnityEngine;
using Utils = Base.Utils.Utils;

namespace BrareVo
{
    public class PopupVinhDanhController : UIController
    {
        private string gameId;
        
        public PopupVinhDanhController(IView view, string gameId) : base(view)
        {
            this.gameId = gameId;
        }
        
        public override void StartController()
        {
            base.StartController();
            RegisterEventHandler(RequestList_SLT4);
        }
        
        public override void StopController()
        {
            base.StopController();
        }
        
        private void RequestList_SLT4(params object[] param)
        {
            SLT4_Request request = new SLT4_Request()
            {
                GameId = gameId
            };

            // The listener routes the server reply to OnResponse_ListSLT4.
            DataListener listener = new DataListener(OnResponse_ListSLT4);

            Network.Network.SendOperation(request, listener);
        }
        
        private IEnumerator OnResponse_ListSLT4(string coderun, Dictionary<byte, object> data)
        {
            SLT4_Response response = new SLT4_Response(data);
            
            // The handler updates the view before yielding once, so the list is pushed as soon as
            // the reply is parsed.
            View.OnUpdateView("Response_ListSLT4", response.Tops);
            
            yield return null;
        }
    }
}
