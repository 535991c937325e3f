using View.ConnectingView;

namespace CoreBase
{
    /// <summary>
    /// Base of the full-screen views (one a scene). The screen controller's network events raise its
    /// reconnecting, retry and loading hooks, which show the shared connecting view.
    /// </summary>
    public class ScreenScript : ViewScript
    {
        protected override void InitGameScriptInAwake()
        {
            base.InitGameScriptInAwake();
            RegisterUpdateEvent(OpenReconnecting);
            RegisterUpdateEvent(HideReconnecting);
            RegisterUpdateEvent(OpenRetryPopup);
            RegisterUpdateEvent(OpenLoadingProgress);
            RegisterUpdateEvent(HideLoadingProgress);
        }

        protected virtual void OpenReconnecting(params object[] parameters)
        {
            if (ConnectingViewScript.Instance) ConnectingViewScript.Instance.ShowReconnecting(true);
        }

        /// <summary>
        /// The connection is back: the reconnecting notice and the retry popup close.
        /// </summary>
        protected virtual void HideReconnecting(params object[] parameters)
        {
            if (!ConnectingViewScript.Instance) return;
            ConnectingViewScript.Instance.ShowReconnecting(false);
            ConnectingViewScript.Instance.ShowRetryPopup(false);
        }

        protected virtual void OpenRetryPopup(params object[] parameters)
        {
            if (!ConnectingViewScript.Instance) return;
            ConnectingViewScript.Instance.ShowReconnecting(false);
            ConnectingViewScript.Instance.ShowRetryPopup(true);
        }

        protected virtual void OpenLoadingProgress(params object[] parameters)
        {
            if (ConnectingViewScript.Instance) ConnectingViewScript.Instance.ShowLoadingProgress(true);
        }

        protected virtual void HideLoadingProgress(params object[] parameters)
        {
            if (ConnectingViewScript.Instance) ConnectingViewScript.Instance.ShowLoadingProgress(false);
        }
    }
}
