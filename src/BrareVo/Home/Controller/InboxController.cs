/*
 * Serves the inbox popup's two server calls: one fetches the announcement categories and the other
 * fetches one category's announcements. StartController registers both request methods as event
 * handlers, and the view fires them by name, as InboxScript does with "Request_ANN0" and
 * "Request_ANN1". Each reply becomes a typed response. A non-zero error code sends its message to
 * "ShowErrorDialog"; otherwise the data goes back as "OnDisplayInboxTab" or
 * "OnDisplayContentLeft". Announcements are kept per category in cacheAnn, so reopening a category
 * shows them without a new request.
 */
using CoreBase.Controller;
using GameProtocol.PAY;
using Listener;
using Network;
using System.Collections;
using System.Collections.Generic;

namespace BrareVo.Home.Controller
{
    public class InboxController : PopupController
    {
        /// <summary>
        /// Category the next ANN1 reply is stored under; the reply callback sets it right before
        /// OnResponse_ANN1 reads it.
        /// </summary>
        byte cacheCateId;
        Dictionary<byte, GameProtocol.ANN.Announce[]> cacheAnn = new Dictionary<byte, GameProtocol.ANN.Announce[]>();

        public InboxController(Interface.IView view) : base(view)
        {
        }

        public override void StartController()
        {
            base.StartController();
            RegisterEventHandler(Request_ANN0);
            RegisterEventHandler(Request_ANN1);
        }

        private void Request_ANN0(params object[] param)
        {
            DataListener returnHandle = new DataListener(OnResponse_ANN0);
            GameProtocol.ANN.ANN0_Request request = new GameProtocol.ANN.ANN0_Request();
            Network.Network.SendOperation(request, returnHandle);
        }

        private void Request_ANN1(params object[] param)
        {
            // The category id must arrive as a boxed byte in the first argument, or this cast
            // throws.
            byte cateId = (byte)param[0];

            // Only a non-empty cached list counts as a hit, so a category that came back empty is
            // requested again each time.
            if (cacheAnn.ContainsKey(cateId) && cacheAnn[cateId].Length > 0)
            {
                this.View.OnUpdateView("OnDisplayContentLeft", (object[])cacheAnn[cateId]);
            }
            else
            {
                // The reply is cached under the category it was asked for, even when another
                // category was asked for before it came.
                DataListener returnHandle = new DataListener((code, data) =>
                {
                    cacheCateId = cateId;
                    return OnResponse_ANN1(code, data);
                });
                GameProtocol.ANN.ANN1_Request request = new GameProtocol.ANN.ANN1_Request()
                {
                    CateId = cateId
                };
                Network.Network.SendOperation(request, returnHandle);
            }
        }


        private IEnumerator OnResponse_ANN0(string CodeRun, Dictionary<byte, object> data)
        {
            GameProtocol.ANN.ANN0_Response response = new GameProtocol.ANN.ANN0_Response(data);

            if (response.ErrorCode != 0)
            {
                View.OnUpdateView("ShowErrorDialog", response.ErrorMsg);
                yield break;
            }

            // update content
            this.View.OnUpdateView("OnDisplayInboxTab", (object[])response.AnnCates);

            yield return null;
        }

        private IEnumerator OnResponse_ANN1(string CodeRun, Dictionary<byte, object> data)
        {
            GameProtocol.ANN.ANN1_Response response = new GameProtocol.ANN.ANN1_Response(data);

            if (response.ErrorCode != 0)
            {
                View.OnUpdateView("ShowErrorDialog", response.ErrorMsg);
                yield break;
            }

            // A reply with an error code is never cached, and a later reply for the same category
            // replaces the stored array.
            if(!cacheAnn.ContainsKey(cacheCateId))
            {
                cacheAnn.Add(cacheCateId, response.Announces);
            }
            else
            {
                cacheAnn[cacheCateId] = response.Announces;
            }
            // update content
            this.View.OnUpdateView("OnDisplayContentLeft", (object[])response.Announces);

            yield return null;
        }



    }
}
