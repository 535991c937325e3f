/*
 * Opens and closes a popup with DOTween. Showing activates the background and container, fades the
 * background to half opacity and pops the container in from zero scale; hiding runs the reverse
 * and deactivates both at the end. Show reads fields cached in InitGameScriptInStart, so it needs
 * that step to have run.
 */
using CoreBase;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.MiniPoker
{
    public class PopupScript : ViewScript
    {
        private float TIME_SHOW_UP = 0.35f;

        [SerializeField] private Button btnClose;

        [SerializeField] private Transform background;
        [SerializeField] private Transform container;

        private CanvasGroup cgContainer;
        
        private Image imgBackground;

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();

            AddButtonListener();
            
            // Starts at zero scale so the first Show grows the container from nothing.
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
                cgContainer.alpha = 0f;
                // The background fades to 0.5 opacity rather than full, leaving the view behind it
                // partly visible.
                imgBackground.DOFade(0.5f, TIME_SHOW_UP);
                cgContainer.DOFade(1, TIME_SHOW_UP);
                container.DOScale(Vector3.one, TIME_SHOW_UP).SetEase(Ease.OutBack).OnComplete(() => { });
            }
            else
            {
                imgBackground.DOFade(0, TIME_SHOW_UP);
                cgContainer.DOFade(0, TIME_SHOW_UP);
                // Only the container's scale tween deactivates the objects at its end; the two
                // fades have no completion step.
                container.DOScale(Vector3.zero, TIME_SHOW_UP).SetEase(Ease.InBack).OnComplete(() =>
                {
                    background.gameObject.SetActive(false);
                    container.gameObject.SetActive(false);
                });
            }
        }
    }
}
