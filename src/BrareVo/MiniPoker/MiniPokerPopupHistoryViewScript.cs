/*
 * Shows the player's past Mini Poker rounds in a scrolling list. At Start, the first child of
 * listContent becomes a hidden template, and 20 clones are made as a row pool. Each Show(true)
 * resets the scroll position and animates the popup in. Once the opening finishes, it raises
 * "RequestList_MPK3"; the controller answers through "Response_MPK3", and Response_MPK3 refills
 * the rows. Rows are reused from the pool, which only grows.
 */
namespace BrareVo.MiniPoker
{
    using CoreBase;
    using DG.Tweening;
    using GameProtocol.MPK;
    using Interface;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class MiniPokerPopupHistoryViewScript : ViewScript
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
        List<Sprite> sprCards = new List<Sprite>();

        protected override IController CreateController()
        {
            return new MiniPokerPopupHistoryController(this);
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
            AddButtonListener();

            container.localScale = Vector3.zero;
            cgContainer = container.GetComponent<CanvasGroup>();
            imgBackground = background.GetComponent<Image>();
            // The template must be the first child at Start. It is hidden and kept out of
            // itemPools, so it is never handed out as a row.
            itemTemp = listContent.GetChild(0).gameObject;
            itemTemp.SetActive(false);
            // Instantiate copies the template's inactive state, so all 20 pooled rows start hidden
            // and available.
            for (int i = 0; i < 20; i++)
            {
                GameObject instance = Instantiate(itemTemp, listContent);
                itemPools.Add(instance);
            }
            // This name matches the "Response_MPK3" event the history controller sends with the
            // fetched list.
            RegisterUpdateEvent(Response_MPK3);
        }

        /// <summary>
        /// Hands out the first inactive pooled row and activates it. When all are in use, it clones
        /// a new row and keeps it, so 25 histories reuse 20 rows, add 5, and leave a pool of 25.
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

        void Response_MPK3(params object[] param)
        {
            // The cast works only if the argument array is itself a PokerHistory[]. Through array
            // covariance, C# passes a PokerHistory[] given alone to a params object[] as the array
            // itself.
            PokerHistory[] histories = (PokerHistory[])param;
            // Every child is hidden first, including rows left over from a longer earlier list. An
            // empty reply therefore leaves the list blank.
            for (int i = 0; i < listContent.childCount; i++)
            {
                listContent.GetChild(i).gameObject.SetActive(false);
            }

            foreach (var item in histories)
            {
                GameObject instance = GetGameObjectItem();
                instance.GetComponent<MiniPokerItemHistoryScript>().SetData(item);
            }
        }

        public void Show(bool show)
        {
            // The scroll position returns to the top on both opening and closing.
            listContent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            if (show)
            {
                // A close still under way is cut short, so its end does not hide the popup again.
                container.DOKill();
                background.gameObject.SetActive(true);
                container.gameObject.SetActive(true);

                cgContainer.alpha = 0;
                imgBackground.DOFade(0.5f, TIME_SHOW_UP);
                cgContainer.DOFade(1, TIME_SHOW_UP);
                // The list is requested only after the popup reaches full size, so rows fill in
                // once it is open.
                container.DOScale(Vector3.one, TIME_SHOW_UP).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    if (Controller != null)
                    {
                        Controller.OnHandleUIEvent("RequestList_MPK3");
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
