/*
 * Shows the Mini Poker ranking list. The structure matches the history popup: a hidden template
 * row, a pool of 20 clones, and animated Show(true) and Show(false). Once the opening ends, it
 * raises "RequestList_SLT4", and the list that comes back through "Response_ListSLT4" is drawn
 * with ItemVinhDanhScript rows. Unlike the history popup, this one does not reset the scroll
 * position on show.
 */
namespace BrareVo.MiniPoker
{
    using CoreBase;
    using DG.Tweening;
    using GameProtocol.SLT;
    using Interface;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class MiniPokerPopupVinhDanhViewScript : ViewScript
    {

        [SerializeField] Button btnClose;
        [SerializeField] Transform background;
        [SerializeField] Transform container;
        [SerializeField] Transform listContent;

        CanvasGroup cgContainer;
        Image imgBackground;
        GameObject itemTemp;
        float TIME_SHOW_UP = 0.35f;

        List<GameObject> itemPools = new List<GameObject>();

        protected override IController CreateController()
        {
            // The controller is given this view and the "MINI_POKER" id.
            return new PopupVinhDanhController(this, "MINI_POKER");
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
            AddButtonListener();

            container.localScale = Vector3.zero;
            cgContainer = container.GetComponent<CanvasGroup>();
            imgBackground = background.GetComponent<Image>();
            // The first child of listContent at Start is taken as the template, hidden, and kept
            // out of the pool so it is never shown as a row.
            itemTemp = listContent.GetChild(0).gameObject;
            itemTemp.SetActive(false);
            // Clones copy the template's inactive state, so the pool starts with 20 free rows.
            for (int i = 0; i < 20; i++)
            {
                GameObject instance = Instantiate(itemTemp, listContent);
                itemPools.Add(instance);
            }
            RegisterUpdateEvent(Response_ListSLT4);
        }

        /// <summary>
        /// Returns the first inactive pooled row after activating it. If none is free, it clones
        /// and keeps another, so the pool never shrinks.
        /// </summary>
        GameObject GetGameObjectItem()
        {
            foreach (GameObject item in itemPools)
            {
                if (!item.activeSelf)
                {
                    item.SetActive(true);
                    return item;
                }
            }

            GameObject instance = Instantiate(itemTemp, listContent);
            itemPools.Add(instance);
            instance.SetActive(true);
            return instance;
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

        void OnEnable()
        {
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
                // The ranking is requested only after the opening scale finishes, 0.35 s after
                // Show(true).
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
                // Both objects are deactivated only when the closing shrink completes.
                container.DOScale(Vector3.zero, TIME_SHOW_UP).SetEase(Ease.InBack).OnComplete(() =>
                {
                    background.gameObject.SetActive(false);
                    container.gameObject.SetActive(false);
                });
            }
        }

        void Response_ListSLT4(params object[] param)
        {
            // This cast succeeds only when the argument array is a TopGame[] passed as the whole
            // argument list.
            TopGame[] list = (TopGame[])param;
            // Hiding every child clears rows from an earlier, longer list before the new entries
            // take rows from the pool.
            for (int i = 0; i < listContent.childCount; i++)
            {
                listContent.GetChild(i).gameObject.SetActive(false);
            }

            foreach (var item in list)
            {
                GameObject instance = GetGameObjectItem();
                instance.GetComponent<ItemVinhDanhScript>().SetData(item);
            }
        }
    }
}
