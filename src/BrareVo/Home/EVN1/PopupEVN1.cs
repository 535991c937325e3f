/*
 * Shows one feature popup that, when its close button is pressed, hides its optional web view,
 * slides itself up off screen, reports back through a callback and then destroys itself. It
 * listens to the shared close-feature-popup topic from Awake until OnDestroy, and only the close
 * button's coroutine ends in the callback and destruction.
 */
using BrareVo.Home.WebView;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Base.Utils;
using DG.Tweening;
using CoUp.View;

namespace BrareVo.Home.EVN1
{
    public class PopupEVN1 : MonoBehaviour
    {
        /// <summary>
        /// Position of this popup; the hide callback receives index + 1, so 0 reports 1.
        /// </summary>
        public int index = 0;

        public UIButton closeButton;

        [Header("Popup Image")]
        public Image contentImage;

        [Header("Popup Text")]
        public Text contentText;

        [Header("Popup Webview")]
        public PopupWebView popupWeb;

        public GameObject container;

        public delegate void OnHidePopupComplete(int index);

        public OnHidePopupComplete OnHidePopupCompleteHandler;
        private void Awake()
        {
            EventManager.Instance.SubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, OnCloseFeaturePopup);
        }

        // Use this for initialization
        void Start()
        {
            closeButton.onClick.AddListener(OnClickClosePopupBtn);
        }   

        void OnClickClosePopupBtn()
        {
            // One hide a popup: a second tap during the slide-out does nothing.
            closeButton.interactable = false;
            StartCoroutine(HidePopupEVN1());
        }

        void OnDestroy()
        {
            EventManager.Instance.UnSubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, OnCloseFeaturePopup);
        }

        void OnCloseFeaturePopup()
        {
            // Slides up to local y 576 over 0.3 s only; unlike the close button, it neither calls
            // the handler nor destroys the object.
            this.transform.DOLocalMoveY(576, 0.3f).WaitForCompletion();
        }

        IEnumerator HidePopupEVN1()
        {
            if (popupWeb != null)
            {
                popupWeb.HideWebView();
            }
            yield return this.transform.DOLocalMoveY(576, 0.3f).WaitForCompletion();
            if (OnHidePopupCompleteHandler != null)
            {
                OnHidePopupCompleteHandler(index + 1);
            }

            // The callback fires as soon as the slide ends, and the object lingers another 0.6 s
            // before being destroyed.
            yield return new WaitForSeconds(0.6f);
            Destroy(gameObject);
        }

        public void SetContentText(string content)
        {
            contentText.text = content;
        }
        
        public void MoveContainer()
        {
            // Slides the container to local y 0 over 0.3 s.
            container.transform.DOLocalMoveY(0, 0.3f).WaitForCompletion();
        }
    }
}
