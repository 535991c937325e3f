/*
 * Pops up a panel listing entries, with every row drawn from a pool of copies of one hidden
 * template row. On start it makes twenty copies up front. Opening fades in a dimmed background and
 * scales the panel up, and the list is requested only once that tween has finished. The response
 * handler, registered as an update event, hides all rows and reactivates one pooled row per entry.
 * Closing reverses the tweens and deactivates both objects at the end.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.TrenDuoi
{
    public class TrenDuoiPopupVinhDanhViewScript : CoreBase.ViewScript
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

        protected override Interface.IController CreateController()
        {
            return new PopupVinhDanhController(this, "MINI_TAIXIU");
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
            AddButtonListener();
            // Starting at zero scale lets the first Show(true) grow the panel from nothing.
            container.localScale = Vector3.zero;

            cgContainer = container.GetComponent<CanvasGroup>();
            imgBackground = background.GetComponent<Image>();
            // The first child serves only as the template; it is never added to itemPools, so
            // GetGameObjectItem never hands it out.
            itemTemp = listContent.GetChild(0).gameObject;
            itemTemp.gameObject.SetActive(false);
            itemTemp.SetActive(false);
            for (int i = 0; i < 20; i++)
            {
                var obj = GameObject.Instantiate(itemTemp, listContent);
                itemPools.Add(obj);
            }

            RegisterUpdateEvent(Response_ListSLT4);
        }

        /// <summary>
        /// Returns the first inactive pooled row, now active; when all are in use, a new copy joins
        /// the pool, so a 25-entry list leaves it at 25 rows.
        /// </summary>
        private GameObject GetGameObjectItem()
        {
            foreach (var obj in itemPools)
            {
                if (!obj.activeSelf)
                {
                    obj.SetActive(true);
                    return obj;
                }
            }

            var newObject = GameObject.Instantiate(itemTemp, listContent);
            itemPools.Add(newObject);
            newObject.SetActive(true);
            return newObject;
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
                cgContainer.DOFade(1f, TIME_SHOW_UP);
                // OutBack overshoots slightly before settling at full size.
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
                cgContainer.DOFade(0f, TIME_SHOW_UP);
                // The objects are deactivated only after the shrink ends, so the closing animation
                // stays visible.
                container.DOScale(Vector3.zero, TIME_SHOW_UP).SetEase(Ease.InBack).OnComplete(() =>
                {
                    background.gameObject.SetActive(false);
                    container.gameObject.SetActive(false);
                });
            }
        }

        private void Response_ListSLT4(params object[] param)
        {
            // The cast succeeds only when the caller passes a TopGame array as the whole params
            // argument, since param is then that array itself.
            var datas = (GameProtocol.SLT.TopGame[])param;
            // Hide All => Save memory
            for (int i = 0; i < listContent.childCount; i++)
            {
                // Hiding every child clears rows left from an earlier response; an empty response
                // leaves the list blank.
                listContent.GetChild(i).gameObject.SetActive(false);
            }

            foreach (var data in datas)
            {
                var obj = GetGameObjectItem();
                var item = obj.GetComponent<ItemVinhDanhScript>();
                item.SetData(data);
            }
        }
    }
}
