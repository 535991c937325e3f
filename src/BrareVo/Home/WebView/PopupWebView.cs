/*
 * A popup holding a UniWebView. ShowWebView loads urlWeb into it, HideWebView hides it, and the
 * close button destroys the whole popup object.
 */
using UnityEngine;
using WelteNor.View;

namespace BrareVo.Home.WebView
{
    public class PopupWebView : MonoBehaviour
    {
        public UIButton btnClose;
        UniWebView webView;
        public string urlWeb;

        private void Awake()
        {
            if (btnClose != null)
            {
                btnClose.onClick.AddListener(OnClickCloseBtn);
            }
        }

        void OnClickCloseBtn()
        {
            Destroy(gameObject);
        }

        public void ShowWebView()
        {
            // Any exception while loading is swallowed, which leaves the popup open with no page.
            try
            {
                // The web view is looked up among the children on each call; if none is found or
                // no URL is set, nothing loads.
                webView = GetComponentInChildren<UniWebView>();
                if (webView != null && !string.IsNullOrEmpty(urlWeb))
                {
                    webView.Load(urlWeb, false);
                    webView.Show(false, UniWebViewTransitionEdge.None, 0.4f);
                }
            }
            catch
            {
            }
        }

        public void HideWebView()
        {
            if (webView != null)
            {
                webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f);
            }
        }
    }
}
