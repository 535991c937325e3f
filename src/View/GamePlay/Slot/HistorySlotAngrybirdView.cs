/*
 * Shows the slot history popup and its per-round detail panel. OpenHistory sets up the lookups
 * once, scales the popup in, and asks the controller for data only after that tween ends. The
 * controller answers through ShowListHistory, which fills the scroll list with pooled ItemHistory
 * rows. Clicking a row sends its index back as a ShowDetail event, and the controller returns the
 * matching Slot3History, which OpenDetail draws as a 3x3 grid and a 2x3 grid of symbols. isOpen
 * drops a list that arrives after the popup was closed, and isCloseHistory blocks closing while
 * rows are being spawned.
 */
using Co;
using CoreBase;
using CoUp.View;
using DG.Tweening;
using GameProtocol.SLT;
using Interface;
using UnityEngine;
using UnityEngine.UI;
using Utilites;

namespace View.GamePlay.Slot
{
    public class HistorySlotAngrybirdView : ViewScript
    {
        private Transform bgHide;
        private Transform tranPopup;
        private ScrollRect scrollRect;
        private Transform parentItem;
        private UIButton btnClose;
        private Transform tranDetail;
        private Transform bgHideDetail;
        private Transform tranPopupDetail;
        private UIButton btnCloseDetail;
        [SerializeField] private Image[] imgColumn3x3_1;
        [SerializeField] private Image[] imgColumn3x3_2;
        [SerializeField] private Image[] imgColumn3x3_3;

        [SerializeField] private Image[] imgColum2x3_1;
        [SerializeField] private Image[] imgColum2x3_2;
        private Text txtSession;
        private Text txtCoin;
        /// <summary>
        /// True at first, false while ShowListHistory spawns rows. While it is false, CloseHistory
        /// returns without closing.
        /// </summary>
        private bool isCloseHistory = true;
        private bool isOpen;

        protected override void InitGameScriptInAwake()
        {
            base.InitGameScriptInAwake();
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
            // The controller calls these handlers by the names "ShowListHistory" and "ShowDetail".
            RegisterUpdateEvent(ShowListHistory);
            RegisterUpdateEvent(ShowDetail);
        }

        protected override IController CreateController()
        {
            return new global::Controller.GamePlay.Slot.HistoryAngryBirdController(this);
        }

        private void Init()
        {
            bgHide = transform.Find("bgHide");
            tranPopup = transform.Find("Popup");
            scrollRect = tranPopup.Find("Background/Content/ScrollView").GetComponent<ScrollRect>();
            parentItem = scrollRect.transform.Find("Content");
            btnClose = tranPopup.Find("Background/btnClose").GetComponent<UIButton>();
            
            tranDetail = tranPopup.Find("Background/PopupDetail");
            bgHideDetail = tranDetail.Find("bgHide");
            tranPopupDetail = tranDetail.Find("Popup");
            btnCloseDetail = tranPopupDetail.Find("btnClose").GetComponent<UIButton>();
            txtSession = tranPopupDetail.Find("Background/Info/txtSession").GetComponent<Text>();
            txtCoin = tranPopupDetail.Find("Background/Info/txtPelrinix").GetComponent<Text>();
            
            btnClose.onClick.AddListener(CloseHistory);
            btnCloseDetail.onClick.AddListener(CloseDetail);
        }
        public void OpenHistory()
        {
            isOpen = true;
            // btnCloseDetail stays null until Init has run, so the lookups and button listeners
            // are set up only on the first open.
            if (btnCloseDetail == null)
            {
                Init();
            }
            // A close still under way is cut short, so its end does not hide the popup again.
            tranPopup.DOKill();
            bgHide.gameObject.SetActive(true);
            // The request is sent only after the 0.3 s OutBack scale-in completes, so the list is
            // never filled while the popup is still growing.
            tranPopup.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                Controller.OnHandleUIEvent("RequestHistory");
            });

        }

        private void CloseHistory()
        {
            if (!isCloseHistory)
                return;
            isOpen = false;
            tranPopup.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                bgHide.gameObject.SetActive(false);
            });
            // Returns the spawned rows of the same startupPools[0] prefab that ShowListHistory
            // spawns.
            ObjectPool.RecycleAll(ObjectPool.instance.startupPools[0].prefab);
        }

        private void OpenDetail(byte[][] result3x3, byte[][] result2x3, long session, long coin)
        {
            tranDetail.gameObject.SetActive(true);
            bgHideDetail.gameObject.SetActive(true);
            tranPopupDetail.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);

            // Both arrays are indexed [column][row]. For example, result3x3[1][2] is drawn into
            // the third image of the second column. Each serialized image array needs at least
            // three entries.
            for (var i = 0; i < 3; i++)
            {
                SlotAngryBirdViewScript.Instance.GetSprite(imgColumn3x3_1[i], result3x3[0][i]);
                SlotAngryBirdViewScript.Instance.GetSprite(imgColumn3x3_2[i], result3x3[1][i]);
                SlotAngryBirdViewScript.Instance.GetSprite(imgColumn3x3_3[i], result3x3[2][i]);
            }
            
            for (var i = 0; i < 3; i++)
            {
                SlotAngryBirdViewScript.Instance.GetSprite2x3(imgColum2x3_1[i], result2x3[0][i]);
                SlotAngryBirdViewScript.Instance.GetSprite2x3(imgColum2x3_2[i], result2x3[1][i]);
            }

            // The labels combine the session number with the win amount as formatted by
            // MoneyHelper.
            txtSession.text = $"Phiên: #{session}";
            txtCoin.text = $"Tổng thắng: {MoneyHelper.FormatNumberAbsolute(coin)} Pelrinix";
        }

        private void CloseDetail()
        {
            // Only the detail popup and its backdrop are hidden. tranDetail stays active, and
            // OpenDetail activates it again.
            tranPopupDetail.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                bgHideDetail.gameObject.SetActive(false);
            });
        }

        private void ShowListHistory(object[] param)
        {
            // A response that arrives after CloseHistory has set isOpen to false is ignored.
            if (!isOpen)
                return;
            isCloseHistory = false;
            var histories = (Slot3History[]) param;
            var length = histories.Length;
            for (var i = 0; i < length; i++)
            {
                var item = ObjectPool.Spawn(ObjectPool.instance.startupPools[0].prefab, parentItem, Vector3.zero,
                    Quaternion.identity);
                var itemHistory = item.GetComponent<ItemHistory>();
                itemHistory.UpdateData(i,histories[i].GameSession,histories[i].CreateTime,histories[i].Blind,histories[i].WinCash);
                // A row reused from the pool keeps its delegate field, so the delegate is cleared
                // before ClickDetail is added. Otherwise one click would raise several ShowDetail
                // events.
                itemHistory.dlgClickItem = null;
                itemHistory.dlgClickItem += ClickDetail;
            }

            // Vector3.up converts to the Vector2 (0, 1), which moves the scroll view to its top.
            scrollRect.normalizedPosition = Vector3.up;
            isCloseHistory = true;
        }

        private void ShowDetail(object[] param)
        {
            var history = (Slot3History) param[0];
            OpenDetail(history.Slot, history.Combo, history.GameSession, history.WinCash);
        }

        /// <summary>
        /// index is the row position given to ItemHistory.UpdateData, which is the same as the
        /// index into the controller's cached array.
        /// </summary>
        private void ClickDetail(int index)
        {
            Controller.OnHandleUIEvent("ShowDetail",index);
        }
    }
}
