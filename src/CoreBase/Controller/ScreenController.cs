/*
 * Adds network-state handling to a popup controller. Starting it adds it as a NETWORK messenger
 * and stopping removes it, so between the two every NETWORK broadcast reaches HandleMessage. Each
 * network message type maps to a virtual hook whose default sends one update name to the view.
 * Subclasses can override those hooks, or override RegisterMessengers to listen on more codes.
 */
using Broadcast;

namespace CoreBase.Controller
{
    /// <summary>
    /// Base of the controllers of screens. It listens to the network's state, sent as NETWORK
    /// broadcasts, and turns it into the screen's reconnecting, retry and reload updates.
    /// </summary>
    public abstract class ScreenController : PopupController, Messenger
    {
        protected ScreenController(Interface.IView view) : base(view)
        {
        }

        public override void StartController()
        {
            base.StartController();
            // This runs after base start, so push handlers are registered before broadcasts can
            // arrive.
            RegisterMessengers();
        }

        public override void StopController()
        {
            base.StopController();
            // The shared receiver holds a reference to this controller, so without the removal a
            // stopped controller would keep receiving broadcasts.
            UnregisterMessengers();
        }

        protected virtual void RegisterMessengers()
        {
            BroadcastReceiver.Instance.AddMessenger(MessageCode.NETWORK, this);
        }

        protected virtual void UnregisterMessengers()
        {
            BroadcastReceiver.Instance.RemoveMessenger(MessageCode.NETWORK, this);
        }

        public void HandleMessage(MessageCode Code, MessageType Type, object Msg)
        {
            // APP messages arrive only if a subclass also registers for APP. They go to
            // HandleAppMessage, which does nothing by default.
            if (Code == MessageCode.APP)
            {
                HandleAppMessage(Type, Msg);
                return;
            }
            // On NETWORK, CashChanged matches no case and is ignored.
            switch (Type)
            {
                case MessageType.Connected:
                    HandleNetworkConnected(Msg);
                    break;
                case MessageType.Disconnect:
                    HandleNetworkDisconnect(Msg);
                    break;
                case MessageType.Reconnected:
                    HandleNetworkReconnected(Msg);
                    break;
                case MessageType.Death:
                    HandleNetworkDeath(Msg);
                    break;
                case MessageType.LostSession:
                    HandleNetworkLostSession(Msg);
                    break;
            }
        }

        protected virtual void HandleAppMessage(MessageType Type, object Msg)
        {
        }

        protected virtual void HandleNetworkConnected(object Msg)
        {
            View.OnUpdateView("HideReconnecting");
        }

        protected virtual void HandleNetworkDisconnect(object Msg)
        {
            View.OnUpdateView("OpenReconnecting");
        }

        protected virtual void HandleNetworkReconnected(object Msg)
        {
            View.OnUpdateView("HideReconnecting");
        }

        protected virtual void HandleNetworkDeath(object Msg)
        {
            // Death and LostSession both open the retry popup, while Connected and Reconnected
            // both hide the reconnecting notice.
            View.OnUpdateView("OpenRetryPopup");
        }

        protected virtual void HandleNetworkLostSession(object Msg)
        {
            View.OnUpdateView("OpenRetryPopup");
        }
    }
}
