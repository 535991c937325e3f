/*
 * Runs a popup that lists top-game entries, using the first child of the list as a hidden template
 * with 20 inactive copies built up front as a pool. Show(true) fades and scales the popup in and,
 * once the scale tween ends, asks the controller for the list via the "RequestList_SLT4" UI event.
 * The reply reaches the registered update handler, which hides every row and fills one pooled row
 * per entry. Show(false) reverses the tweens and deactivates both panels when the scale-out ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CoreBase;
using GameProtocol.SLT;
using DG.Tweening;
using BrareVo.CaoThap;

namespace BrareVo.CaoThap
{
    public class CaoThapPopupVinhDanhScript : ViewScript
    {
        [SerializeField]
        private Button btnClose;
        [SerializeField]
        private Transform background, container, listContent;
        private CanvasGroup cgContainer;
        private Image imgBackground;
        private GameObject itemTemp;
        private List<GameObject> itemPools = new List<GameObject>();

        private float TIME_SHOW_UP = 0.35f;

        protected override Interface.IController CreateController()
        {
            return new PopupVinhDanhController(this, "CAO_THAP");
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
            AddButtonListener();

            container.localScale = Vector3.zero;
            cgContainer = container.GetComponent<CanvasGroup>();
            imgBackground = background.GetComponent<Image>();

            // The template stays a child of listContent but is never added to itemPools, so each
            // refresh hides it yet it is never handed out as a row.
            itemTemp = listContent.GetChild(0).gameObject;
            itemTemp.SetActive(false);

            // Clones of the inactive template start inactive, so these rows stay idle until
            // GetGameObjectItem activates them.
            for (int i = 0; i < 20; i++)
            {
                GameObject item = Instantiate(itemTemp, listContent);
                itemPools.Add(item);
            }

            RegisterUpdateEvent(Response_ListSLT4);
        }

        /// <summary>
        /// Returns the first inactive pooled row, activated; when all are in use a new clone joins
        /// the pool, so 25 entries leave 25 pooled rows.
        /// </summary>
        private GameObject GetGameObjectItem()
        {
            foreach (GameObject item in itemPools)
            {
                if (item.activeSelf == false)
                {
                    item.SetActive(true);
                    return item;
                }
            }

            GameObject newItem = Instantiate(itemTemp, listContent);
            itemPools.Add(newItem);

            newItem.SetActive(true);

            return newItem;
        }

        private void AddButtonListener()
        {
            if (btnClose)
            {
                btnClose.onClick.AddListener(BtnCloseClicked);
            }
        }

        void BtnCloseClicked()
        {
            Show(false);
        }

        void Response_ListSLT4(params object[] param)
        {
            // The cast succeeds only when the array passed is itself a TopGame[].
            TopGame[] list = (TopGame[]) param;

            // Hiding every child first returns all rows to the pool, so rows left from a longer
            // earlier list do not linger.
            for (int i = 0; i < listContent.childCount; i++)
            {
                listContent.GetChild(i).gameObject.SetActive(false);
            }

            foreach (TopGame topGame in list)
            {
                GameObject item = GetGameObjectItem();
                item.GetComponent<ItemVinhDanhScript>().SetData(topGame);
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
                cgContainer.DOFade(1, TIME_SHOW_UP);
                // The list is requested only after the scale-in completes.
                container.DOScale(Vector3.one, TIME_SHOW_UP).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    if (Controller != null)
                    {
                        Controller.OnHandleUIEvent("RequestList_SLT4");
                    }
                });
            }
            else
            {
                imgBackground.DOFade(0, TIME_SHOW_UP);
                cgContainer.DOFade(0, TIME_SHOW_UP);
                container.DOScale(Vector3.zero, TIME_SHOW_UP).SetEase(Ease.InBack).OnComplete(() =>
                {
                    background.gameObject.SetActive(false);
                    container.gameObject.SetActive(false);
                });
            }
        }
    }
}
