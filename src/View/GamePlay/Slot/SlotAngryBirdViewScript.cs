using System.Collections;
using System.Linq;
using AssetBundles;
using Base.Utils;
using Controller.GamePlay.Slot;
using CoreBase;
using UnityEngine;
using UnityEngine.UI;
using View.DialogEx;

namespace View.GamePlay.Slot
{
    /// <summary>
    /// The AngryBird slot screen: a 3x3 grid paid on 27 lines and a 2x3 grid beside it. It picks
    /// the stake, spins (by hand, automatically, sped up), shows the grids, the lines won, the effect
    /// of the win's kind and the balance, polls the jackpot, and opens the history and the help.
    /// </summary>
    public class SlotAngryBirdViewScript : ScreenScript
    {
        /// <summary>
        /// The kinds of win, by the spin's WinType.
        /// </summary>
        private enum EWinType
        {
            NORMAL, BIGWIN, MEGAWIN, NOHU
        }

        /// <summary>
        /// The count texts of the effects, by the kind of win.
        /// </summary>
        private static readonly string[] effectTexts = { "EffectWin/bgMoneyWin/Text", "EffectWin/EffectBigWin/Text", "EffectWin/EffectMeGaWin/Text", "EffectWin/EffectNoHu/txtMoney" };

        public static SlotAngryBirdViewScript Instance;

        [SerializeField] private AtlasSlotAngryBird atlas;
        /// <summary>
        /// Each column's object also has its SlotAngryBirdColumnSpinView.
        /// </summary>
        [SerializeField] private SlotAngryBirdColumnResultView[] columns3x3;
        [SerializeField] private SlotAngryBirdColumnResultView[] columns2x3;
        [SerializeField] private HighLightResultView highLight;
        [SerializeField] private HistorySlotAngrybirdView history;
        [SerializeField] private HelpSlotAngryBirdView help;
        [SerializeField] private Button btnSpin;
        [SerializeField] private Button btnAutoSpin;
        [SerializeField] private Button btnSpeedUp;
        [SerializeField] private Button btnBet;
        [SerializeField] private Button btnHistory;
        [SerializeField] private Button btnHelp;
        [SerializeField] private Button btnBack;
        [SerializeField] private Text txtCash;
        [SerializeField] private Text txtBet;
        [SerializeField] private Text txtJackpot;
        [SerializeField] private Text txtWin;
        [SerializeField] private Image imgEvent;

        private long[] bets;
        private int betIdx;
        private bool isSpinning;
        private bool isAutoSpin;

        protected override Interface.IController CreateController()
        {
            return new SlotAngryBirdController(this);
        }

        protected override void InitGameScriptInAwake()
        {
            base.InitGameScriptInAwake();
            Instance = this;
            foreach (SlotAngryBirdColumnResultView column in columns2x3)
            {
                column.columType = SlotAngryBirdColumnResultView.ColumType.Slot2x;
            }
            RegisterUpdateEvent(ShowResultGame);
            RegisterUpdateEvent(ShowErrorRollCell);
            RegisterUpdateEvent(ShowJackPot);
            RegisterUpdateEvent(ShowNoti);
            RegisterUpdateEvent(UpdateCashChange);
            RegisterUpdateEvent(OnLoginOnOtherDeviceATH0);
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
            if (BrareVo.Home.ButtonMiniGameScript.DicGameConfig != null && BrareVo.Home.ButtonMiniGameScript.DicGameConfig.ContainsKey("SLOT3"))
            {
                bets = BrareVo.Home.ButtonMiniGameScript.DicGameConfig["SLOT3"].Blinds;
            }
            else
            {
                bets = new long[] { 100L };
            }
            SlotData.BLIND = (int)bets[betIdx];
            txtBet.text = Utils.formatNumber(bets[betIdx]);
            txtCash.text = Utils.formatNumber(AppConfig.ClientConfig.UserInfo.CASH);
            txtWin.text = "0";
            btnSpeedUp.image.sprite = SlotData.isSpeedUp ? atlas.sprStopSpeed : atlas.sprSpeedUp;
            highLight.HideAllLine();
            btnSpin.onClick.AddListener(BtnSpinClicked);
            btnAutoSpin.onClick.AddListener(BtnAutoSpinClicked);
            btnSpeedUp.onClick.AddListener(BtnSpeedUpClicked);
            btnBet.onClick.AddListener(BtnBetClicked);
            btnHistory.onClick.AddListener(history.OpenHistory);
            btnHelp.onClick.AddListener(BtnHelpClicked);
            btnBack.onClick.AddListener(BtnBackClicked);
            StartCoroutine(UpdatingJackpot());
        }

        protected override void DestroyGameScript()
        {
            base.DestroyGameScript();
            Instance = null;
        }

        /// <summary>
        /// Symbol ids count from 0, as the atlas does.
        /// </summary>
        public void GetSprite(Image img, int id)
        {
            atlas.GetSprite(id, img);
        }

        public void GetSprite2x3(Image img, int id)
        {
            atlas.GetSprite2X3(id, img);
        }

        private void BtnSpinClicked()
        {
            if (isSpinning)
            {
                return;
            }
            isSpinning = true;
            SetButtons(false);
            highLight.HideAllLine();
            highLight.ShowEffectIDLE();
            txtWin.text = "0";
            foreach (SlotAngryBirdColumnResultView column in Columns())
            {
                column.StopAnimItemWin();
                column.HideResult();
                column.GetComponent<SlotAngryBirdColumnSpinView>().ShowAnimationSpin();
            }
            Controller.OnHandleUIEvent("RequestRollCell");
        }

        private void BtnAutoSpinClicked()
        {
            isAutoSpin = !isAutoSpin;
            btnAutoSpin.image.sprite = isAutoSpin ? atlas.sprStopAuto : atlas.sprAuto;
            if (isAutoSpin)
            {
                BtnSpinClicked();
            }
        }

        private void BtnSpeedUpClicked()
        {
            SlotData.isSpeedUp = !SlotData.isSpeedUp;
            btnSpeedUp.image.sprite = SlotData.isSpeedUp ? atlas.sprStopSpeed : atlas.sprSpeedUp;
        }

        /// <summary>
        /// The stake goes up a step, from the highest back to the lowest.
        /// </summary>
        private void BtnBetClicked()
        {
            betIdx = (betIdx + 1) % bets.Length;
            SlotData.BLIND = (int)bets[betIdx];
            txtBet.text = Utils.formatNumber(bets[betIdx]);
            Controller.OnHandleUIEvent("RequestJackpot");
        }

        /// <summary>
        /// The help closes by hiding its whole object, so it is shown again first.
        /// </summary>
        private void BtnHelpClicked()
        {
            help.gameObject.SetActive(true);
            help.OpenHelp(true);
        }

        private void BtnBackClicked()
        {
            LoadAssetBundle.LoadScene(TagAssetBundle.Tag_Scene.TAG_SCENE_HOME, TagAssetBundle.SceneName.HOME_SCENE, null, 0.2f);
        }

        private void SetButtons(bool interactable)
        {
            btnSpin.interactable = interactable;
            btnBet.interactable = interactable;
            btnBack.interactable = interactable;
        }

        private SlotAngryBirdColumnResultView[] Columns()
        {
            return columns3x3.Concat(columns2x3).ToArray();
        }

        private IEnumerator UpdatingJackpot()
        {
            while (true)
            {
                Controller.OnHandleUIEvent("RequestJackpot");
                yield return new WaitForSecondsRealtime(3);
            }
        }

        /// <summary>
        /// [0] long win, [1] byte[][] 3x3 grid, [2] byte[] lines won (0..26), [3] byte kind of win,
        /// [4] byte[][] 2x3 grid, [5] long balance.
        /// </summary>
        private void ShowResultGame(params object[] param)
        {
            StartCoroutine(ShowingResult((long)param[0], (byte[][])param[1], (byte[])param[2], (byte)param[3], (byte[][])param[4], (long)param[5]));
        }

        /// <summary>
        /// The columns stop one by one, then the lines won light up with their cells (line i takes
        /// row i / 3^c % 3 of column c), the effect of the win's kind plays and the balance is
        /// shown; an auto spin then spins again.
        /// </summary>
        private IEnumerator ShowingResult(long winCash, byte[][] main, byte[] winLines, byte winType, byte[][] sub, long currentCash)
        {
            float time = SlotData.isSpeedUp ? 1f / 1.5f : 1f;
            yield return new WaitForSecondsRealtime(time);
            SlotAngryBirdColumnResultView[] columns = Columns();
            for (int i = 0; i < columns.Length; i++)
            {
                byte[] ids = i < main.Length ? main[i] : sub[i - main.Length];
                columns[i].GetComponent<SlotAngryBirdColumnSpinView>().ShowAnimationStopSpin();
                columns[i].ShowResultColumn(ids[0], ids[1], ids[2]);
                columns[i].ShowAnimationResult();
                yield return new WaitForSecondsRealtime(0.3f * time);
            }
            foreach (byte line in winLines)
            {
                highLight.ShowOneLine(line);
                int rows = line;
                foreach (SlotAngryBirdColumnResultView column in columns3x3)
                {
                    column.ShowAnimItemWin(rows % 3);
                    rows /= 3;
                }
            }
            if (winCash > 0)
            {
                switch ((EWinType)winType)
                {
                    case EWinType.NOHU:
                        highLight.UpdateMoneyNoHu(winCash);
                        highLight.ShowEffectNoHu();
                        break;
                    case EWinType.MEGAWIN:
                        highLight.UpdateMoneyMegawin(winCash);
                        highLight.ShowEffectMegaWin();
                        break;
                    case EWinType.BIGWIN:
                        highLight.UpdateMoneyBigWin(winCash);
                        highLight.ShowEffectBigWin();
                        break;
                    default:
                        highLight.UpdateMoneyWinNomarl(winCash);
                        highLight.ShowEffectWinNomarl();
                        break;
                }
                highLight.transform.Find(effectTexts[winType]).GetComponent<EffectText>().Effect();
            }
            txtWin.text = Utils.formatNumber(winCash);
            AppConfig.ClientConfig.UserInfo.CASH = currentCash;
            UpdateCashChange();
            yield return new WaitForSecondsRealtime((winCash > 0 ? 2f : 0.5f) * time);
            isSpinning = false;
            if (isAutoSpin)
            {
                BtnSpinClicked();
            }
            else
            {
                SetButtons(true);
            }
        }

        /// <summary>
        /// The spin was refused ([0] the message): the reels stop and auto spin ends.
        /// </summary>
        private void ShowErrorRollCell(params object[] param)
        {
            foreach (SlotAngryBirdColumnResultView column in Columns())
            {
                column.GetComponent<SlotAngryBirdColumnSpinView>().ShowAnimationStopSpin();
            }
            isSpinning = false;
            isAutoSpin = false;
            btnAutoSpin.image.sprite = atlas.sprAuto;
            SetButtons(true);
            DialogExViewScript.Instance.ShowDialog((string)param[0], null);
        }

        /// <summary>
        /// [0] long jackpot, [1] string event icon (none when empty).
        /// </summary>
        private void ShowJackPot(params object[] param)
        {
            txtJackpot.text = Utils.formatNumber((long)param[0]);
            imgEvent.gameObject.SetActive(!string.IsNullOrEmpty((string)param[1]));
        }

        private void ShowNoti(params object[] param)
        {
            DialogExViewScript.Instance.ShowNotification((string)param[0]);
        }

        private void UpdateCashChange(params object[] param)
        {
            txtCash.text = Utils.formatNumber(AppConfig.ClientConfig.UserInfo.CASH);
        }

        /// <summary>
        /// Logged in elsewhere ([0] the message): confirming logs out and goes back to the lobby.
        /// </summary>
        private void OnLoginOnOtherDeviceATH0(params object[] param)
        {
            DialogExViewScript.Instance.ShowDialog((string)param[0], () =>
            {
                AppConfig.ClientConfig.UserInfo.ClearUserInfo();
                BtnBackClicked();
            });
        }
    }
}
