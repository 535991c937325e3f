/*
 * Shows the history popup and fills its list from server data. Start setup caches the container's
 * CanvasGroup and the background Image, hides the first child of listContent to use as the row
 * template, and creates 20 inactive copies in a pool. Show(true) plays the opening tweens and,
 * once the scale-up ends, asks the controller for the list. The reply comes back through
 * Response_MBS3, which hides every row and then activates one pooled row per history entry and
 * gives it that entry. Show(false) reverses the tweens and deactivates the popup once they finish.
 */
using CoreBase;
using DG.Tweening;
using GameProtocol.MBS;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.TrenDuoi
{
    public class TrenDuoiPopupHistoryViewScript : ViewScript
    {
        [SerializeField]
        private Button btnClose;
        [SerializeField]
        private Transform background;
        [SerializeField]
        private Transform container;
        [SerializeField]
        private Transform listContent;
        private CanvasGroup cgContainer;
        private Image imgBackground;
        private GameObject itemTemp;
        private float TIME_SHOW_UP = 0.35f;
        private List<GameObject> itemPools = new List<GameObject>();
        private List<Sprite> sprCards = new List<Sprite>();

        protected override Interface.IController CreateController()
        {
            return new TrenDuoiPopupHistoryController(this);
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();

            AddButtonListener();

            container.localScale = Vector3.zero;

            cgContainer = container.GetComponent<CanvasGroup>();

            imgBackground = background.GetComponent<Image>();

            // The template is never added to itemPools, so GetGameObjectItem never hands it out as
            // a row.
            itemTemp = listContent.GetChild(0).gameObject;
            itemTemp.SetActive(false);

            // Twenty rows are made up front; GetGameObjectItem adds more when a response has more
            // entries.
            for (int i = 0; i < 20; i++)
            {
                var itemInstance = Instantiate(itemTemp, listContent);
                itemPools.Add(itemInstance);
            }

            RegisterUpdateEvent(Response_MBS3);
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

        /// <summary>
        /// Returns the first inactive pooled row after activating it. When none is free it
        /// instantiates a new row and pools it, so the pool grows to the longest list seen and
        /// never shrinks.
        /// </summary>
        private GameObject GetGameObjectItem()
        {
            foreach (var itemPool in itemPools)
            {
                if (!itemPool.activeSelf)
                {
                    itemPool.SetActive(true);
                    return itemPool;
                }
            }

            var itemInstance = Instantiate(itemTemp, listContent);
            itemPools.Add(itemInstance);
            itemInstance.SetActive(true);
            return itemInstance;
        }

        private void Response_MBS3(params object[] param)
        {
            var histories = (BigSmallHistory[])param;

            // Every child, template included, is deactivated first so that all pooled rows are
            // free again and rows from a longer earlier list don't linger; for example, 25 rows
            // followed by 10 entries leaves 15 rows hidden.
            for (int i = 0; i < listContent.childCount; i++)
            {
                listContent.GetChild(i).gameObject.SetActive(false);
            }

            foreach (var history in histories)
            {
                var row = GetGameObjectItem();
                row.GetComponent<TrenDuoiItemHistoryScript>().SetData(history);
            }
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
                    // The request goes out only after the opening animation finishes, and only
                    // when a controller exists.
                    if (Controller != null)
                    {
                        Controller.OnHandleUIEvent("RequestList_MBS3", new object[0]);
                    }
                });
            }
            else
            {
                imgBackground.DOFade(0, TIME_SHOW_UP);
                cgContainer.DOFade(0.0f, TIME_SHOW_UP);
                container.DOScale(Vector3.zero, TIME_SHOW_UP).SetEase(Ease.InBack).OnComplete(() =>
                {
                    background.gameObject.SetActive(false);
                    container.gameObject.SetActive(false);
                });
            }
        }
    }
}
