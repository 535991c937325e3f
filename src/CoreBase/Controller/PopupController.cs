using GameProtocol;
using Listener;

namespace CoreBase.Controller
{
    /// <summary>
    /// Base of the controllers of popup views.
    /// </summary>
    public abstract class PopupController : UIController
    {
        protected PopupController(Interface.IView view) : base(view)
        {
        }

        protected void Send(RequestBase request, HandleResponse handler)
        {
            Network.Network.SendOperation(request, new DataListener(handler));
        }

        /// <summary>
        /// False, with the error shown, when the response is refused.
        /// </summary>
        protected bool Accepted(ResponseBase response)
        {
            if (response.ErrorCode != 0)
            {
                View.OnUpdateView("ShowErrorDialog", response.ErrorMsg);
            }
            return response.ErrorCode == 0;
        }
    }
}
