/*
 * Shows the policy page in a popup. Opening scales the container to full size, and after that
 * tween it loads the policy URL from DataDispatcher into the child UniWebView. Closing scales the
 * container to zero and then hides the web view. It closes on its button or when EventManager
 * publishes CLOSE_FEATURE_POPUP. SettingController creates it on first use.
 */
using WelteNor.View;
using DG.Tweening;
using UnityEngine;
using Utilities.Custom;
using Base.Utils;
using Base;

namespace BrareVo.Lobby.Policy
{
    public class PopupPolicy : MonoBehaviour
    {
        public GameObject container;
        public UIButton btnClose;
        UniWebView webView;

        private void Awake()
        {
            btnClose.onClick.AddListener(OnClosePolicyPoup);
            EventManager.Instance.SubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, OnClosePolicyPoup);
        }

        /// <summary>
        /// Removes the handler added in Awake, so the destroyed popup is no longer subscribed to
        /// the close topic.
        /// </summary>
        private void OnDestroy()
        {
            EventManager.Instance.UnSubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, OnClosePolicyPoup);
        }

        void OnClosePolicyPoup()
        {
            ShowPopup(false);
        }

        public void ShowPopup(bool isShow)
        {
            if (isShow)
            {
                container.transform.DOScale(Vector3.one, 0.2f).OnComplete(() =>
                {
                    // tìm uniwebview trong prefab
                    webView = GetComponentInChildren<UniWebView>();
                    if (webView != null)
                    {
                        // The URL is read fresh on every open; with no stored value the lookup
                        // falls back to null, and the web view is neither loaded nor shown.
                        string policyURL = (string)DataDispatcher.Instance().GetExtra(AppConfig.GameConfig.KeyDatadispatcher.HOME, AppConfig.GameConfig.KeyDatadispatcher.POLICY, null);
                        if(!string.IsNullOrEmpty(policyURL))
                        {
                            webView.Load(policyURL, false);
                            webView.Show(false, UniWebViewTransitionEdge.None, 0.4f);
                        }                        
                    }
                });
            }
            else
            {
                container.transform.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
                {
                    if (webView != null)
                    {
                        webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f);
                    }                    
                });
            }
        }
    }
}
