/*
 * Inbox popup view. Showing it plays a scale-and-fade entry and, once that ends, asks the
 * controller for categories. The category reply builds one tab per category and opens the first,
 * which requests that category's announcements. That reply builds the left-hand title list and
 * selects the first title, putting its content in the right panel. A loading indicator is raised
 * before each request and lowered by each reply handler, and hiding plays the reverse animation
 * and then destroys the whole popup object.
 */
using UnityEngine;
using UnityEngine.UI;
using View.DialogEx;
using System.Collections.Generic;
using GameProtocol.ANN;
using DG.Tweening;
using BrareVo.Home.Controller;
using BrareVo.Home.View;
using Co;
using CoUp.View;
using Base.Utils;

namespace BrareVo.Home.Inbox
{
    public class InboxScript : CoreBase.PopupScript
    {
        [SerializeField]
        GameObject bgHide;
        [SerializeField]
        GameObject container;
        [SerializeField]
        GameObject headerTabParent;
        [SerializeField]
        GameObject headerTab;
        [SerializeField]
        GameObject pnlLeftContent;
        [SerializeField]
        GameObject pnlLeftContentParent;
        [SerializeField]
        GameObject pnlRightContent;
        [SerializeField]
        UIButton btnClose;
        [SerializeField]
        public Sprite sprTabActive;
        [SerializeField]
        public Sprite sprTabInactive;

        private GameObject prevInboxGO;
        /// <summary>
        /// Announcements of the list now shown, keyed by AnnouneId, so a click on a title can find
        /// its content; it is rebuilt for each list, and a duplicate id within one list makes Add
        /// throw.
        /// </summary>
        private Dictionary<int, Announce> cacheAnnounce = new Dictionary<int, Announce>();
        private Dictionary<Button, GameObject> buttonDic = new Dictionary<Button, GameObject>();

        public object TIME_SHOW_UP { get; private set; }

        protected override Interface.IController CreateController()
        {
            return new BrareVo.Home.Controller.InboxController(this);
        }

        protected override void InitGameScriptInAwake()
        {
            base.InitGameScriptInAwake();
            btnClose.onClick.AddListener(BtnCloseClicked);
            // Closing from the shared event does the same as the close button; the subscription is
            // removed again in DestroyGameScript.
            EventManager.Instance.SubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, BtnCloseClicked);
        }

        void BtnCloseClicked()
        {
            ShowPopup(false);
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
            // These match the update names the controller sends through OnUpdateView.
            RegisterUpdateEvent(ShowErrorDialog);
            RegisterUpdateEvent(OnDisplayInboxTab);
            RegisterUpdateEvent(OnDisplayContentLeft);
        }

        protected override void DestroyGameScript()
        {
            base.DestroyGameScript();
            EventManager.Instance.UnSubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, BtnCloseClicked);
        }

        void ShowErrorDialog(params object[] param)
        {
            ShowLoading(false);
            string msg = (string)param[0];
            DialogExViewScript.Instance.ShowDialog(
                msg,
                null,
                "popup_tittle_thongbao",
                "popup_ok_dongy",
                true,
                DialogExViewScript.depth.nomarl
            );
        }

        void OnDisplayInboxTab(params object[] param)
        {
            ShowLoading(false);
            DestroyChildInObject(headerTabParent);
            // Old tabs are removed with their children above, so the button map starts empty;
            // Unity's Destroy takes effect at frame end, not at once.
            buttonDic = new Dictionary<Button, GameObject>();

            for (int i = 0; i < param.Length; i++)
            {
                AnnCate cate = (AnnCate)param[i];
                GameObject go = ObjectPool.Spawn(ObjectPool.instance.startupPools[(int)HomeScript.PrefabMapping.InboxHeaderTab].prefab, headerTabParent.transform, Vector3.zero, Quaternion.identity);
                go.GetComponentInChildren<Text>().text = cate.CateName;
                Button button = go.GetComponent<Button>();

                // cate and button are declared inside the loop, so each tab's listener keeps its
                // own category id.
                button.onClick.AddListener(() =>
                {
                    OnInboxTabClick(cate.CateId, button);
                });

                buttonDic.Add(go.GetComponent<Button>(), go);

                // The first category is opened without a click; with no categories nothing is
                // requested and the lists stay empty.
                if (i == 0)
                {
                    go.GetComponent<Image>().sprite = sprTabActive;
                    OnInboxTabClick(cate.CateId, button);
                }
            }
        }

        private void DestroyChildInObject(GameObject parent)
        {
            foreach (Transform child in parent.transform)
            {
                Destroy(child.gameObject);
            }
        }

        void OnDisplayContentLeft(params object[] param)
        {
            ShowLoading(false);
            DestroyChildInObject(pnlLeftContentParent);
            cacheAnnounce = new Dictionary<int, Announce>();

            for (int i = 0; i < param.Length; i++)
            {
                Announce ann = (Announce)param[i];
                cacheAnnounce.Add(ann.AnnouneId, ann);
                GameObject go = ObjectPool.Spawn(ObjectPool.instance.startupPools[(int)HomeScript.PrefabMapping.LeftInboxItem].prefab, pnlLeftContentParent.transform, Vector3.zero, Quaternion.identity);
                // The item's first Text gets the start time and its second gets the title, so the
                // prefab's order of Text children matters.
                go.GetComponentsInChildren<Text>()[0].text = ann.StartTime.ToString();
                go.GetComponentsInChildren<Text>()[1].text = ann.Title;

                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnInboxTitleClick(ann.AnnouneId, go);
                });

                // prevInboxGO is pointed at the new first item before the click call, because it
                // may still hold an item from the previous, destroyed list that OnInboxTitleClick
                // would otherwise recolour.
                if (i == 0)
                {
                    prevInboxGO = go;
                    OnInboxTitleClick(ann.AnnouneId, go);
                }
            }
        }

        public void ShowPopup(bool isShow)
        {
            if (isShow)
            {
                container.transform.localScale = new Vector3(1.5f, 1.5f, 0);
                container.GetComponent<CanvasGroup>().alpha = 0;
                container.GetComponent<CanvasGroup>().DOFade(1, 0.2f);
                // Categories are requested only after the entry animation finishes, and again on
                // every show.
                container.transform.DOScale(Vector3.one, 0.2f).OnComplete(() =>
                {
                    bgHide.gameObject.SetActive(true);
                    RequestGetAnnounceCate();
                });
            }
            else
            {
                container.GetComponent<CanvasGroup>().DOFade(0, 0.2f);
                container.transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 0.2f).OnComplete(() =>
                {
                    container.transform.localScale = Vector3.zero;
                    bgHide.gameObject.SetActive(false);
                    // The popup removes itself, so each later show starts from a newly created
                    // instance.
                    Destroy(this.gameObject);
                });
            }
        }

        public void RequestGetAnnounceCate()
        {
            ShowLoading(true);
            Controller.OnHandleUIEvent("Request_ANN0");
        }

        void OnInboxTabClick(byte cateId, Button button)
        {
            foreach (Button child in buttonDic.Keys)
            {
                if (child == button)
                {
                    child.GetComponent<Image>().sprite = sprTabActive;
                }
                else
                {
                    child.GetComponent<Image>().sprite = sprTabInactive;
                }
            }

            // Resets the list's scroll position and clears the right panel before the new
            // category's list arrives.
            pnlLeftContentParent.GetComponent<RectTransform>().localPosition = Vector3.zero;
            pnlRightContent.GetComponentInChildren<Text>().text = string.Empty;
            ShowLoading(true);
            Controller.OnHandleUIEvent("Request_ANN1", cateId);
        }

        void OnInboxTitleClick(int annouceID, GameObject go)
        {
            // Throws if the id is not in cacheAnnounce; ids passed here come from the same list
            // that filled it.
            pnlRightContent.GetComponentInChildren<Text>().text = cacheAnnounce[annouceID].Content;
            // The last selected item turns transparent and the chosen one gets a 70% opaque black
            // background.
            prevInboxGO.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            go.GetComponent<Image>().color = new Color(0, 0, 0, 0.7f);
            prevInboxGO = go;
        }

        void ShowLoading(bool isShow)
        {
            DialogExViewScript.Instance.ShowLoading(isShow);
        }
    }
}
