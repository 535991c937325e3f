/*
 * Opens and closes a popup that has no controller. Show(true) activates the background and the
 * container, then over 0.35 s fades the background image to half alpha, fades the container's
 * CanvasGroup in from zero, and scales the container from zero to full size with an overshooting
 * ease. Show(false), also reached through the close button, plays the reverse tweens and
 * deactivates both objects only when the scale-down completes. InitGameScriptInStart must run
 * before Show, since it caches the CanvasGroup and Image that Show tweens.
 */
using CoreBase;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.TrenDuoi
{
    public class TrenDuoiPopupGuideViewScript : ViewScript
    {
        [SerializeField]
        private Button btnClose;
        [SerializeField]
        private Transform background;
        [SerializeField]
        private Transform container;
        private CanvasGroup cgContainer;
        private Image imgBackground;
        private float TIME_SHOW_UP = 0.35f;

        protected override Interface.IController CreateController()
        {
            // No controller is created here; this popup's Show makes no requests, so it needs
            // none.
            return null;
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();

            AddButtonListener();

            // Starting at zero scale keeps the popup invisible until the first Show(true) scales
            // it up to one.
            container.localScale = Vector3.zero;

            cgContainer = container.GetComponent<CanvasGroup>();

            imgBackground = background.GetComponent<Image>();
        }

        private void AddButtonListener()
        {
            if (btnClose)
            {
                btnClose.onClick.AddListener(BtnCloseClicked);
            }
        }

        private void BtnCloseClicked()
        {
            Show(false);
        }

        public void Show(bool show)
        {
            if (show)
            {
                // A close still under way is cut short, so its end does not hide the popup again.
                container.DOKill();
                background.gameObject.SetActive(true);
                container.gameObject.SetActive(true);

                cgContainer.alpha = 0;

                imgBackground.DOFade(0.5f, TIME_SHOW_UP);
                cgContainer.DOFade(1.0f, TIME_SHOW_UP);
                container.DOScale(Vector3.one, TIME_SHOW_UP).SetEase(Ease.OutBack).OnComplete(() =>
                {
                });
            }
            else
            {
                imgBackground.DOFade(0, TIME_SHOW_UP);
                cgContainer.DOFade(0.0f, TIME_SHOW_UP);
                container.DOScale(Vector3.zero, TIME_SHOW_UP).SetEase(Ease.InBack).OnComplete(() =>
                {
                    // Deactivating only in the completion callback lets the closing tween play out
                    // on screen first.
                    background.gameObject.SetActive(false);
                    container.gameObject.SetActive(false);
                });
            }
        }
    }
}
