/*
 * Sends EVN0 for two view requests, the event popup and the lobby banners. SendEVN0 captures the
 * update name in each request's listener, so every answer goes to the update of the request that
 * asked for it. A refusal shows the server's error instead.
 */
using System.Collections;
using System.Collections.Generic;
using CoreBase.Controller;
using GameProtocol.EVN;
using Listener;

namespace BrareVo.Home.EventBox
{
    /// <summary>
    /// Asks for the events (EVN0) for the event popup or for the lobby's banners; each answer goes
    /// to the update of the request it answers.
    /// </summary>
    public class EventController : PopupController
    {
        public EventController(Interface.IView view) : base(view)
        {
        }

        public override void StartController()
        {
            base.StartController();
            RegisterEventHandler(Request_EVN0);
            RegisterEventHandler(Request_LobbyEVN0);
        }

        void Request_EVN0(params object[] param)
        {
            SendEVN0("OnDisplayEvent");
        }

        void Request_LobbyEVN0(params object[] param)
        {
            SendEVN0("OnDisplayEventLobby");
        }

        void SendEVN0(string update)
        {
            // update is captured per request, so two requests in flight each reach their own view
            // update.
            Network.Network.SendOperation(new EVN0_Request(), new DataListener((codeRun, data) => OnResponse_EVN0(data, update)));
        }

        IEnumerator OnResponse_EVN0(Dictionary<byte, object> data, string update)
        {
            EVN0_Response response = new EVN0_Response(data);
            if (response.ErrorCode != 0)
            {
                View.OnUpdateView("ShowErrorDialog", response.ErrorMsg);
                yield break;
            }
            // Null events become an empty array. The cast makes each EventDetail a separate
            // argument of the update.
            View.OnUpdateView(update, (object[])(response.Events ?? new EventDetail[0]));
        }
    }
}
