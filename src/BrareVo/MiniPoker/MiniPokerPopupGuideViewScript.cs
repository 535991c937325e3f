/*
 * A help popup with no controller, so it never talks to the server. Start caches the container's
 * CanvasGroup and the background Image, so Show must not run before that. Show(true) dims the
 * background to half opacity and fades and grows the container over 0.35 s. Show(false) runs the
 * reverse and deactivates both objects once the shrink ends.
 */
namespace BrareVo.MiniPoker
{
    using CoreBase;
    using DG.Tweening;
    using Interface;
    using UnityEngine;
    using UnityEngine.UI;

    public class MiniPokerPopupGuideViewScript : ViewScript
    {

        [SerializeField] Button btnClose;
        [SerializeField] Transform background;
        [SerializeField] Transform container;

        CanvasGroup cgContainer;
        Image imgBackground;
        const float TIME_SHOW_UP = 0.35f;
        /// <summary>
        /// Returning null means the view has no controller to send events to.
        /// </summary>
        protected override IController CreateController()
        {
            return null;
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
            AddButtonListener();

            // The container starts at zero scale, so the first Show(true) grows it from nothing.
            container.localScale = Vector3.zero;
            cgContainer = container.GetComponent<CanvasGroup>();
            imgBackground = background.GetComponent<Image>();
        }

        void AddButtonListener()
        {
            if (btnClose)
                btnClose.onClick.AddListener(BtnCloseClicked);
        }

        void BtnCloseClicked()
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

                // Alpha is reset so the fade always starts from fully transparent, even if an
                // earlier close stopped partway.
                cgContainer.alpha = 0;
                // The background fades only to 0.5, leaving a dim overlay behind the popup.
                imgBackground.DOFade(0.5f, TIME_SHOW_UP);
                cgContainer.DOFade(1, TIME_SHOW_UP);
                container.DOScale(Vector3.one, TIME_SHOW_UP).SetEase(Ease.OutBack).OnComplete(() =>
                {

                });

            }
            else
            {
                imgBackground.DOFade(0, TIME_SHOW_UP);
                cgContainer.DOFade(0, TIME_SHOW_UP);
                // The objects are deactivated only when the shrink completes, 0.35 s after the
                // call.
                container.DOScale(Vector3.zero, TIME_SHOW_UP).SetEase(Ease.InBack).OnComplete(() =>
                {
                    background.gameObject.SetActive(false);
                    container.gameObject.SetActive(false);
                });
            }
        }

    }
}
