/*
 * History popup for past spins. At start it hides the list's first child as a template and
 * pre-builds 20 inactive clones as a pool. Show(true) fades and scales the popup in, and only when
 * that animation ends asks the controller for the list. The reply arrives as Response_SLF3, which
 * hides every row and then fills one pooled row per history entry. Show(false) plays the reverse
 * animation and deactivates the popup when it ends.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameProtocol.SLF;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Pokemon
{
    public class PokemonHistoryViewScript : CoreBase.ViewScript
    {
        [SerializeField]
        private Button btnClose;

        [SerializeField]
        private Transform background;

        [SerializeField]
        private Transform container;

        [SerializeField]
        private ScrollRect scrollRect;

        [SerializeField]
        private Transform listContent;

        /// <summary>
        /// Looked up from container and background in InitGameScriptInStart; Show uses them for the
        /// fades.
        /// </summary>
        private CanvasGroup cgContainer;
        private Image imgBackground;

        private GameObject itemTemp;
        /// <summary>
        /// Duration in seconds of every show and hide tween.
        /// </summary>
        private float TIME_SHOW_UP = .35f;
        private List<GameObject> itemPools = new List<GameObject>();

        protected override Interface.IController CreateController()
        {
            return new PokemonHistoryController(this);
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();


            AddButtonListener();

            // The container starts at zero scale, so the first Show(true) grows it from nothing.
            container.localScale = Vector3.zero;
            cgContainer = container.GetComponent<CanvasGroup>();
            imgBackground = background.GetComponent<Image>();

            // The template is never added to the pool, so it is never handed out as a row.
            itemTemp = listContent.GetChild(0).gameObject;
            itemTemp.SetActive(false);
            for (int i = 0; i < 20; i++)
            {
                GameObject item = Instantiate(itemTemp, listContent);
                itemPools.Add(item);
            }
            RegisterUpdateEvent(Response_SLF3);
        }

        /// <summary>
        /// Returns the first inactive pooled row, activated. If every row is in use, the pool grows
        /// by one clone, so a list longer than 20 still gets a row for each entry.
        /// </summary>
        private GameObject GetGameObjectItem()
        {
            foreach( GameObject item in itemPools)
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
            // The list is moved back to its start position on both opening and closing.
            listContent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            if (show)
            {
                // A close still under way is cut short, so its end does not hide the popup again.
                container.DOKill();
                background.gameObject.SetActive(true);
                container.gameObject.SetActive(true);

                // Alpha is reset, so the fade always starts from fully transparent.
                cgContainer.alpha = 0;
                imgBackground.DOFade(.5f, TIME_SHOW_UP);
                cgContainer.DOFade(1, TIME_SHOW_UP);
                // The list request waits until the open animation has finished, and is skipped
                // when there is no controller.
                container.DOScale(Vector3.one, TIME_SHOW_UP).SetEase(Ease.OutBack).OnComplete(() => 
                {
                    if (Controller != null)
                    { 
                        Controller.OnHandleUIEvent("RequestList_SLF3");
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

        private void Response_SLF3(params object[] param)
        {
            Slot5History[] histories = (Slot5History[])param;
            // Every child, pooled rows and template alike, is hidden first, so rows from an
            // earlier list never stay on screen. An empty list leaves the popup with no rows.
            for (int i = 0; i < listContent.childCount; i++)
            {
                listContent.GetChild(i).gameObject.SetActive(false);
            }
            foreach (Slot5History history in histories)
            {
                GameObject instance = GetGameObjectItem();
                instance.GetComponent<PokemonItemHistoryScript>().SetData(history);
            }
        }
    }
}
