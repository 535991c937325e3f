/*
 * Runs a five-reel, three-row slot screen. Button handlers send bet, jackpot and spin requests
 * through the screen's controller, and handlers registered with RegisterUpdateEvent receive the
 * results. A spin sets isSpinning, locks the controls and arms a 15-second timeout. The spin
 * response updates cash and free spins, then a coroutine rolls the columns, and Spined chains the
 * jackpot, bonus, free-spin and big-win effects before ShowResult flashes the winning lines.
 * curResponseSpin is the state shared along that chain, and the auto, boost and free-spin flags
 * decide whether the chain ends by unlocking the controls or by starting the next spin.
 */
using AssetBundles;
using Broadcast;
using DG.Tweening;
using GameProtocol.SLF;
using GameProtocol.SLT;
using BrareVo.Home.ChargingBox;
using BrareVo.Views.Common;
using BrareVo.Views.Forest;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using View.DialogEx;

namespace BrareVo.Pokemon
{
    /// <summary>
    /// Screen script that also implements Messenger, so the app broadcaster can report cash changes
    /// to it. It keeps one static instance while it is alive.
    /// </summary>
    public class PokemonScript : CoreBase.ScreenScript, Messenger
    {
        #region Enum, Type

        /// <summary>
        /// The order of the members matters. BigType from the spin response is compared to these
        /// cast to int, so NORMAL is 0, BIGWIN 1, MEGA_WIN 2 and JACKPOT 3, and reordering them
        /// changes which effect plays.
        /// </summary>
        public enum EBigwin
        {
            NORMAL, BIGWIN, MEGA_WIN, JACKPOT
        }

        #endregion

        #region Inspector Variable

        [Header("Top Bar")]
        [SerializeField]
        private Button btnHistory;
        [SerializeField]
        private Button btnVinhDanh;
        [SerializeField]
        private Button btnBack;
        [SerializeField]
        private Button btnGuide;
        [SerializeField]
        private Button btnOptions;
        [SerializeField]
        private Button btnTestSpin;
        [SerializeField]
        private Button btnSound;
        [SerializeField]
        private Button btnMusic;
        /// <summary>
        /// The name of this Animator's GameObject doubles as the open or closed state of the
        /// options menu, which BtnOptionsClicked reads and rewrites.
        /// </summary>
        [SerializeField]
        private Animator animatorOptions;
        [SerializeField]
        private Text textSoDu;
        [SerializeField]
        private Text textJackpot;

        [Header("Bottom Bar")]
        [SerializeField]
        private Button btnLines;
        [SerializeField]
        private Button btnBet;
        [SerializeField]
        private Button btnSpin;
        [SerializeField]
        private Button btnAutoSpin;
        [SerializeField]
        private Button btnBoost;
        [SerializeField]
        private Text textTotalBet;
        [SerializeField]
        private Text textWinNow;

        [Header("Content")]
        [SerializeField]
        private List<PokemonColumn> columns;
        [SerializeField]
        private List<Sprite> sprResults;
        [SerializeField]
        private Transform tfLines;
        [SerializeField]
        private Text textFreeSpin;
        [SerializeField]
        private Transform tfFreeSpin;
        /// <summary>
        /// Win badge shown over the reels while lines are highlighted. textWinCash counts up from
        /// zero each time the badge appears.
        /// </summary>
        [SerializeField]
        private Transform tfImageWinCash;
        [SerializeField]
        private Text textWinCash;

        [Header("Popup")]
        [SerializeField]
        private PokemonHistoryViewScript popupHistory;
        [SerializeField]
        private PokemonVinhDanhViewScript popupVinhDanh;
        [SerializeField]
        private PopupSelectLinesViewScript popupSelectLines;
        [SerializeField]
        private PokemonPopupGuideScript popupGuide;
        [SerializeField]
        private PokemonBonusScript bonus;
        [SerializeField]
        private PokemonFreeSpin freeSpinEffect;
        /// <summary>
        /// The big-win, mega-win and jackpot effects are three instances of the same type, and
        /// Spined picks one by BigType.
        /// </summary>
        [SerializeField]
        private PokemonBigWin bigWinEffect;
        [SerializeField]
        private PokemonBigWin megaWinEffect;
        [SerializeField]
        private PokemonBigWin jackpotEffect;

        [Header("Images")]
        [SerializeField]
        private Image imgEventX4;

        [Header("Sprite")]
        [SerializeField]
        private Sprite sprBtnAutoSpin;
        [SerializeField]
        private Sprite sprBtnStopAutoSpin;
        [SerializeField]
        private Sprite sprBtnBoost;
        [SerializeField]
        private Sprite sprBtnStopBoost;
        [SerializeField]
        private Sprite sprBtnSoundOn;
        [SerializeField]
        private Sprite sprBtnSoundOff;
        [SerializeField]
        private Sprite sprBtnMusicOn;
        [SerializeField]
        private Sprite sprBtnMusicOff;
        [SerializeField]
        private Sprite sprBtnTestSpinOn;
        [SerializeField]
        private Sprite sprBtnTestSpinOff;

        #endregion

        #region Variables
        /// <summary>
        /// Time for roll animation
        /// </summary>
        private float TIME_ROLL = 0.8f;

        /// <summary>
        /// Delay between starting the roll of each column
        /// </summary>
        private float TIME_INTERVAL_ROLL = 0.15f;

        /// <summary>
        /// Time for end roll animation
        /// </summary>
        private float TIME_END_INTERVAL_ROLL = 0.35f;

        /// <summary>
        /// Static Instance
        /// </summary>
        public static PokemonScript instance;

        /// <summary>
        /// Coroutine to control rolling
        /// </summary>
        private Coroutine coroutineSpin;

        /// <summary>
        /// Coroutine to control show result
        /// </summary>
        private Coroutine coroutineShowLine;

        /// <summary>
        /// Coroutine to control reset game if no server feedback
        /// </summary>
        private Coroutine coroutineTimeOut;

        /// <summary>
        /// Coroutine request to update jackpot
        /// </summary>
        private Coroutine coroutineUpdateJackpot;

        /// <summary>
        /// Response from Controller
        /// </summary>
        private SLF2_Response curResponseSpin;

        /// <summary>
        /// List of lines for show result
        /// </summary>
        public Dictionary<byte, byte[]> lines = new Dictionary<byte, byte[]>()
        {
            { 1, new byte[]{1,1,1,1,1} },
            { 2, new byte[]{0,0,0,0,0} },
            { 3, new byte[]{2,2,2,2,2} },
            { 4, new byte[]{1,1,0,1,1} },
            { 5, new byte[]{1,1,2,1,1} },
            { 6, new byte[]{0,0,1,0,0} },
            { 7, new byte[]{2,2,1,2,2} },
            { 8, new byte[]{0,2,0,2,0} },
            { 9, new byte[]{2,0,2,0,2} },
            { 10, new byte[]{1,0,2,0,1} },
            { 11, new byte[]{2,1,0,1,2} },
            { 12, new byte[]{0,1,2,1,0} },
            { 13, new byte[]{1,2,1,0,1} },
            { 14, new byte[]{1,0,1,2,1} },
            { 15, new byte[]{2,1,1,1,2} },
            { 16, new byte[]{0,1,1,1,0} },
            { 17, new byte[]{1,2,2,2,1} },
            { 18, new byte[]{1,0,0,0,1} },
            { 19, new byte[]{2,2,1,0,0} },
            { 20, new byte[]{0,0,1,2,2} },
        };

        /// <summary>
        /// List of bet
        /// </summary>
        private long[] bets = new long[0];

        /// <summary>
        /// Tracking index of bet to set easily
        /// </summary>
        private int betIdx;

        /// <summary>
        /// Count fee spin time
        /// </summary>
        private int freeSpinCount = 0;

        /// <summary>
        /// Indicate gameplay is running or not
        /// </summary>
        private bool isSpinning = false;

        /// <summary>
        /// Use Auto Spin or not
        /// </summary>
        private bool isAutoSpin = false;

        /// <summary>
        /// Use Boost or not
        /// </summary>
        private bool isBoost = false;

        /// <summary>
        /// Test spin to see all possible motions
        /// </summary>
        private bool isTestSpin = false;

        /// <summary>
        /// Time scale used when boosting
        /// </summary>
        private float boostTimeScale = 0.5f;

        #endregion

        #region Override methods. Mandatory methods

        /// <summary>
        /// Create controller of this screen
        /// </summary>
        /// <returns>current controller</returns>
        protected override Interface.IController CreateController()
        {
            // The controller receives this screen so it can call back the handlers registered with
            // RegisterUpdateEvent. Every Controller.OnHandleUIEvent request string in this class
            // goes through it.
            return new PokemonController(this);
        }

        /// <summary>
        /// Init some varible, such as register new events, musics
        /// </summary>
        protected override void InitGameScriptInAwake()
        {
            base.InitGameScriptInAwake();

            // The first screen to wake keeps the static instance. A second one that wakes while
            // the first is alive leaves instance pointing at the first until DestroyGameScript
            // clears it.
            if (instance == null)
            {
                instance = this;
            }

            // register notify event
            RegisterUpdateEvent(Response_ControllerStarted);

            // Update sound and music buttons
            UpdateButtonSoundAndMusic();
        }

        /// <summary>
        /// Init some varible, and add buttons listener, callback
        /// </summary>
        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
            // Keeps the device awake for the whole session, because auto spin and free spins can
            // run for a long time with no touches.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // get list of bet
            if (BrareVo.Home.ButtonMiniGameScript.DicGameConfig != null && BrareVo.Home.ButtonMiniGameScript.DicGameConfig.ContainsKey("SLOT5"))
            {
                // The bet ladder comes from the Blinds of the "SLOT5" game config. Without that
                // config, a single bet of 100 is offered.
                bets = BrareVo.Home.ButtonMiniGameScript.DicGameConfig["SLOT5"].Blinds;
            }
            else
            {
                bets = new long[] { 100L };
            }

            // The starting bet level follows the balance. Above 2,000,000 it picks index 3, above
            // 500,000 index 2, above 100,000 index 1, otherwise 0. For example, a balance of
            // 600,000 picks index 2.
            if (AppConfig.ClientConfig.UserInfo.CASH > 2000000L)
                betIdx = 3;
            else if (AppConfig.ClientConfig.UserInfo.CASH > 500000L)
                betIdx = 2;
            else if (AppConfig.ClientConfig.UserInfo.CASH > 100000L)
                betIdx = 1;
            else
                betIdx = 0;

            // Clamps to the last bet when the ladder is shorter than the chosen level. With
            // 600,000 cash and only two configured bets, the index drops from 2 to 1.
            if (betIdx >= bets.Length)
            {
                betIdx = bets.Length - 1;
            }

            // set default at start
            StartCoroutine(Init());

            // add listener
            AddButtonListener();

            // Register new event to Controller
            RegisterUpdateEvent(ChangedLines);
            RegisterUpdateEvent(Response_ChangeBet);
            // Both spin handlers replace curResponseSpin and start the reel animation. The test
            // variant skips the error check and all cash handling.
            RegisterUpdateEvent(Response_SpinSLF2);
            RegisterUpdateEvent(Response_TestSpinSLF2);
            RegisterUpdateEvent(Response_UpdateJackpotSLT0);

            // Register some push notice
            RegisterUpdateEvent(Push_ATH0);
            RegisterUpdateEvent(Push_ACC5);
            RegisterUpdateEvent(ResetGame);

            // Update jackpot continous
            if (coroutineUpdateJackpot != null)
            {
                // Any earlier polling loop is stopped first, so only one jackpot poll runs.
                // Response_ControllerStarted restarts the same coroutine the same way.
                StopCoroutine(coroutineUpdateJackpot);
            }
            coroutineUpdateJackpot = StartCoroutine(_UpdateJackpot());
        }

        /// <summary>
        /// Destroy this screen, clean up, remove callback, add back network handler, etc.
        /// Usually implement this method when change screen
        /// </summary>
        protected override void DestroyGameScript()
        {
            base.DestroyGameScript();
            instance = null;
            // Init adds the messenger at its end, so this removal pairs with it. Clearing instance
            // lets the next screen claim it.
            BroadcastReceiver.Instance.RemoveMessenger(MessageCode.APP, this);
        }

        #endregion

        #region Init, button
        /// <summary>
        /// Init temporary default value of all UI, request somethings. Ex: at start
        /// </summary>
        private IEnumerator Init()
        {
            // Value of line
            btnLines.transform.Find("Text").GetComponent<Text>().text = "" + popupSelectLines.GetLinesSelected().Length;

            // Value of bet and total bet
            textTotalBet.text = Utils.formatNumber(bets[betIdx] * popupSelectLines.GetLinesSelected().Length);
            btnBet.transform.Find("Text").GetComponent<Text>().text = Utils.formatNumber(bets[betIdx]);

            // Default user cash
            textSoDu.text = Utils.formatNumber(AppConfig.ClientConfig.UserInfo.CASH);

            // Init result display, it looks like:
            // img1 img2 img3
            // img1 img2 img3
            // img1 img2 img3
            // img1 img2 img3
            // img1 img2 img3
            //
            // so we use this temp map to init
            int[,] map = new int[,] { { UnityEngine.Random.Range(0, sprResults.Count), UnityEngine.Random.Range(0, sprResults.Count), UnityEngine.Random.Range(0, sprResults.Count) },
            { UnityEngine.Random.Range(0, sprResults.Count), UnityEngine.Random.Range(0, sprResults.Count), UnityEngine.Random.Range(0, sprResults.Count) },
            { UnityEngine.Random.Range(0, sprResults.Count), UnityEngine.Random.Range(0, sprResults.Count), UnityEngine.Random.Range(0, sprResults.Count) },
            { UnityEngine.Random.Range(0, sprResults.Count), UnityEngine.Random.Range(0, sprResults.Count), UnityEngine.Random.Range(0, sprResults.Count) },
            { UnityEngine.Random.Range(0, sprResults.Count), UnityEngine.Random.Range(0, sprResults.Count), UnityEngine.Random.Range(0, sprResults.Count) } };

            // Each column gets three random sprites so the reels are not empty before the first
            // spin. UnityEngine.Random.Range(int, int) excludes its maximum, so every index stays
            // inside sprResults. After a one-second realtime wait, the background loop starts and
            // cash-change messages are subscribed.
            for (int i = 0; i < columns.Count; i++)
            {
                columns[i].SetResult(new Sprite[] { sprResults[map[i, 0]], sprResults[map[i, 1]], sprResults[map[i, 2]] });
            }

            // Wait a time for start
            yield return new WaitForSecondsRealtime(1);

            // Start background music
            AppConfig.ClientConfig.Sound.PlayLoopSound(AppConfig.ClientConfig.Sound.SoundId.Background_Pokemon);

            // Listener message
            BroadcastReceiver.Instance.AddMessenger(MessageCode.APP, this);
        }

        /// <summary>
        /// Add listener to all buttons
        /// </summary>
        private void AddButtonListener()
        {
            // Listeners are added once from Start. Calling this again would register every handler
            // a second time, and each click would then fire twice.
            btnBack.onClick.AddListener(BtnBackClicked);
            btnHistory.onClick.AddListener(BtnHistoryClicked);
            btnVinhDanh.onClick.AddListener(BtnVinhDanhClicked);
            btnLines.onClick.AddListener(BtnLinesClicked);
            btnBet.onClick.AddListener(BtnBetClicked);
            btnSpin.onClick.AddListener(BtnSpinClicked);
            btnAutoSpin.onClick.AddListener(BtnAutoSpinClicked);
            btnBoost.onClick.AddListener(BtnBoostClicked);
            btnGuide.onClick.AddListener(BtnGuideClicked);
            btnOptions.onClick.AddListener(BtnOptionsClicked);
            btnSound.onClick.AddListener(BtnSoundClicked);
            btnMusic.onClick.AddListener(BtnMusicClicked);
            btnTestSpin.onClick.AddListener(BtnTestSpinClicked);
        }

        /// <summary>
        /// Enable or disable button
        /// </summary>
        /// <param name="interactable"></param>
        private void AllButtonInteractable(bool interactable)
        {
            // Covers spin, bet, lines and test. The auto-spin and boost buttons are handled
            // separately, because each of them disables the other.
            btnSpin.interactable = interactable;
            btnBet.interactable = interactable;
            btnLines.interactable = interactable;
            btnTestSpin.interactable = interactable;
            // In test-spin mode the back button stays usable even while a spin runs, so the screen
            // can always be left.
            if (isTestSpin)
            {
                btnBack.interactable = true;
            }
            else
            {
                btnBack.interactable = interactable;
            }
        }

        private void BtnBackClicked()
        {
            // Returns to the home scene. Push_ATH0 also ends here after clearing the user info.
            LoadAssetBundle.LoadScene(TagAssetBundle.Tag_Scene.TAG_SCENE_HOME, TagAssetBundle.SceneName.HOME_SCENE, null, 0.2f);
        }

        private void BtnHistoryClicked()
        {
            popupHistory.Show(true);
        }

        private void BtnVinhDanhClicked()
        {
            popupVinhDanh.Show(true);
        }

        private void BtnLinesClicked()
        {
            // The popup owns the selected lines. ChangedLines reads them back when the controller
            // reports the change.
            popupSelectLines.Show(true);
        }

        private void BtnBetClicked()
        {
            // With an empty bet ladder the button does nothing.
            if (bets.Length == 0) { return; }

            // Send request change bet
            Controller.OnHandleUIEvent("Request_ChangeBet");

            // increase idx and get bet at this idx for change
            betIdx++;
            // The bet cycles upward and wraps. With bets {100, 500, 1000} at index 2, the next
            // click returns to 100.
            if (betIdx >= bets.Length)
            {
                betIdx = 0;
            }
            btnBet.transform.Find("Text").GetComponent<Text>().text = Utils.formatNumber(bets[betIdx]);
            // Total bet is the per-line bet times the number of selected lines, so 500 on 20 lines
            // shows 10,000. The same product is checked in BtnSpinClicked and deducted in
            // Response_SpinSLF2.
            textTotalBet.text = Utils.formatNumber(bets[betIdx] * popupSelectLines.GetLinesSelected().Length);

            // Update jackpot
            if (Controller != null && bets != null && bets.Length > 0)
            {
                // Asks for the jackpot at the new bet level right away, instead of waiting up to
                // three seconds for the polling loop.
                Controller.OnHandleUIEvent("Request_UpdateJackpotSLT0", bets[betIdx]);
            }
        }

        /// <summary>
        /// Request spin at first. Next time(isSpinning==true) -> Stop
        /// </summary>
        private void BtnSpinClicked()
        {
            if (bets.Length == 0) { return; }

            // ignore if is spinning
            if (isSpinning) { return; }

            // check money if not is testing
            if (!isTestSpin && freeSpinCount <= 0 && AppConfig.ClientConfig.UserInfo.CASH < bets[betIdx] * popupSelectLines.GetLinesSelected().Length)
            {
                // The balance check is skipped in test mode and while free spins remain. When the
                // balance is below the total bet, ResetGame clears auto and boost, and a dialog
                // offers the charging box.
                ResetGame();
                // show popup charging box
                DialogExViewScript.Instance.ShowDialog("Số dư không đủ, vui lòng nạp thêm.", () =>
                {
                    // The charging box opens only when its initializer exists in the scene.
                    if (ChargingBoxInitializer.Instance)
                    {
                        ChargingBoxInitializer.Instance.ShowPopup(true);
                    }
                }, "popup_tittle_thongbao", "popup_ok_dongy", true, DialogExViewScript.depth.nomarl, -1f);
                return;
            }

            // start spin
            // disable all button, start animation & wait server feedback
            isSpinning = true;
            // The order matters. The flag and the locked buttons make repeated taps return early,
            // old highlights are cleared, and the timeout is armed before the request goes out, so
            // a lost response still unlocks the screen through ResetGame.
            AllButtonInteractable(false);
            StopShowResult();
            StartTimeOut();

            // Both requests carry the per-line bet and the selected-line array. Only the response
            // handler that answers differs.
            if (!isTestSpin)
            {
                // send request to server
                Controller.OnHandleUIEvent("Request_SpinSLF2", bets[betIdx], popupSelectLines.GetLinesSelected());
            }
            else
            {
                // send request test to 
                Controller.OnHandleUIEvent("Request_TestSpinSLF2", bets[betIdx], popupSelectLines.GetLinesSelected());
            }
        }

        /// <summary>
        /// Setting auto spin IsTrigger << start spin
        /// </summary>
        private void BtnAutoSpinClicked()
        {
            isAutoSpin = !isAutoSpin;
            btnAutoSpin.image.sprite = isAutoSpin ? sprBtnStopAutoSpin : sprBtnAutoSpin;
            // Turning auto on disables boost, and BtnBoostClicked does the reverse, so these
            // buttons never let the two modes run together.
            btnBoost.interactable = isAutoSpin ? false : true;

            // start spin
            if (!isSpinning)
            {
                // A click while idle always starts a spin, whichever way the toggle went. While a
                // spin is running, only the flag changes, and ShowResult reads it before chaining
                // the next spin.
                BtnSpinClicked();
            }
        }

        /// <summary>
        /// Setting boost IsTrigger << start spin
        /// </summary>
        private void BtnBoostClicked()
        {
            isBoost = !isBoost;
            btnBoost.image.sprite = isBoost ? sprBtnStopBoost : sprBtnBoost;
            btnAutoSpin.interactable = isBoost ? false : true;

            // start spin
            if (!isSpinning)
            {
                // Same pattern as auto spin. Boost also scales the animation waits by
                // boostTimeScale and skips the one-by-one line display.
                BtnSpinClicked();
            }
        }

        private void BtnGuideClicked()
        {
            popupGuide.Show(true);
        }

        private void BtnOptionsClicked()
        {
            // Any GameObject name other than "true" counts as closed. The first click therefore
            // opens the menu and writes "true" into the name, and the next click writes another
            // value and closes it.
            bool isTrigger = animatorOptions.transform.name == "true" ? true : false;
            isTrigger = !isTrigger;
            animatorOptions.transform.name = isTrigger ? "true" : "fasle";
            animatorOptions.SetBool("Show", isTrigger);
        }

        private void BtnSoundClicked()
        {
            // Flips the global sound setting, then refreshes both icons so they match the stored
            // settings.
            AppConfig.ClientConfig.Sound.ENABLE = !AppConfig.ClientConfig.Sound.ENABLE;
            UpdateButtonSoundAndMusic();
        }

        private void BtnMusicClicked()
        {
            // Flips the global background-music setting and refreshes both icons.
            AppConfig.ClientConfig.Sound.ENABLE_BGSOUND = !AppConfig.ClientConfig.Sound.ENABLE_BGSOUND;
            UpdateButtonSoundAndMusic();
        }

        private void BtnTestSpinClicked()
        {
            isTestSpin = !isTestSpin;
            // Test mode changes three things: it skips the balance check, sends the test spin
            // request, and keeps the back button enabled.
            btnTestSpin.GetComponent<Image>().sprite = isTestSpin ? sprBtnTestSpinOff : sprBtnTestSpinOn;
        }

        private void UpdateButtonSoundAndMusic()
        {
            btnSound.GetComponent<Image>().sprite = AppConfig.ClientConfig.Sound.ENABLE ? sprBtnSoundOn : sprBtnSoundOff;
            btnMusic.GetComponent<Image>().sprite = AppConfig.ClientConfig.Sound.ENABLE_BGSOUND ? sprBtnMusicOn : sprBtnMusicOff;
        }

        #endregion

        #region Response from Controller

        /// <summary>
        /// Response from Controller, that server received lines number
        /// </summary>
        /// <param name="param"></param>
        private void ChangedLines(params object[] param)
        {
            // Refreshes the line count and the total bet using the current bet index and the
            // popup's selected lines.
            btnLines.transform.Find("Text").GetComponent<Text>().text = "" + popupSelectLines.GetLinesSelected().Length;
            textTotalBet.text = Utils.formatNumber(bets[betIdx] * popupSelectLines.GetLinesSelected().Length);
        }

        /// <summary>
        /// Response from Controller, that server received bet and sacle
        /// </summary>
        /// <param name="param"></param>
        private void Response_ChangeBet(params object[] param)
        {
            // Only logs. The bet label was already updated when the button was clicked.
            Debug.Log("Response_ChangeBet");
        }

        /// <summary>
        /// Response spin from server, update result by coroutine
        /// </summary>
        /// <param name="param"></param>
        private void Response_SpinSLF2(params object[] param)
        {
            // The timeout is cancelled first, so a late timer cannot reset the screen while
            // results animate.
            StopTimeOut();

            curResponseSpin = (SLF2_Response)param[0];

            // check error
            if (curResponseSpin.ErrorCode != 0)
            {
                // On a server error the spin is abandoned. The flags, sprites and buttons are
                // restored and the server's message is shown. curResponseSpin is cleared, so
                // Spined returns early if it runs afterwards.
                ResetGame();
                string errorMsg = curResponseSpin.ErrorMsg;
                Debug.LogError("Loi roi: " + errorMsg);
                curResponseSpin = null;

                isAutoSpin = false;
                isBoost = false;
                isSpinning = false;
                btnAutoSpin.image.sprite = sprBtnAutoSpin;
                btnBoost.image.sprite = sprBtnBoost;
                btnAutoSpin.interactable = true;
                btnBoost.interactable = true;
                AllButtonInteractable(true);

                DialogExViewScript.Instance.ShowDialog(errorMsg, null, "popup_tittle_thongbao", "popup_ok_dongy", true, DialogExViewScript.depth.nomarl, -1f);
                return;
            }

            // if free spin, count it down; otherwise pay the bet
            if (freeSpinCount > 0)
            {
                // A free spin costs nothing. The counter drops by one, and its banner hides when
                // the count reaches zero.
                freeSpinCount--;
                textFreeSpin.text = string.Format("Lượt quay miễn phí: {0}", Utils.formatNumber(freeSpinCount));
                if (freeSpinCount == 0)
                {
                    tfFreeSpin.gameObject.SetActive(false);
                }
            }
            else
            {
                // Update lai cash
                AppConfig.ClientConfig.UserInfo.CASH -= bets[betIdx] * popupSelectLines.GetLinesSelected().Length;
                // The total bet is deducted locally, clamped at zero and tweened onto the label,
                // so the balance visibly drops as the reels start. For example, 10,000 with 100 on
                // 20 lines shows 8,000.
                if (AppConfig.ClientConfig.UserInfo.CASH < 0)
                {
                    AppConfig.ClientConfig.UserInfo.CASH = 0;
                }
                UpdateUserCash(AppConfig.ClientConfig.UserInfo.CASH);
            }

            // cap nhat lai cash
            AppConfig.ClientConfig.UserInfo.CASH = curResponseSpin.CurrentCash;

            // start animator
            byte[][] map = curResponseSpin.MainSlots;
            // CASH now holds the server's CurrentCash. ShowResult or the jackpot callback displays
            // it after the reels stop. Any earlier reel coroutine is stopped, so two animations
            // never drive the columns at once.
            if (coroutineSpin != null)
            {
                StopCoroutine(coroutineSpin);
            }
            coroutineSpin = StartCoroutine(_StartAnimateSpin(map));
        }

        /// <summary>
        /// Response test spin from server, update result by coroutine
        /// </summary>
        /// <param name="param"></param>
        private void Response_TestSpinSLF2(params object[] param)
        {
            // Test responses have no error branch and never touch cash. Only a pending free spin
            // is counted down.
            StopTimeOut();
            curResponseSpin = (SLF2_Response)param[0];

            // if is test
            if (freeSpinCount > 0)
            {
                freeSpinCount--;
                textFreeSpin.text = string.Format("Lượt quay miễn phí: {0}", Utils.formatNumber(freeSpinCount));
                if (freeSpinCount == 0)
                {
                    tfFreeSpin.gameObject.SetActive(false);
                }
            }

            // start animator
            byte[][] map = curResponseSpin.MainSlots;
            if (coroutineSpin != null)
            {
                StopCoroutine(coroutineSpin);
            }
            coroutineSpin = StartCoroutine(_StartAnimateSpin(map));
        }

        /// <summary>
        /// Response jackpot change from server, update display new value
        /// </summary>
        /// <param name="param"></param>
        private void Response_UpdateJackpotSLT0(params object[] param)
        {
            SLT0_Response result = (SLT0_Response)param[0];

            UpdateTextJackpot(result.Jackpot);

            // The event image shows whenever IconEvent holds any text, and hides when it is null
            // or empty.
            imgEventX4.gameObject.SetActive(!string.IsNullOrEmpty(result.IconEvent));
        }

        /// <summary>
        /// Response when connect to server success
        /// </summary>
        /// <param name="param"></param>
        private void Response_ControllerStarted(params object[] param)
        {
            // Runs when the controller reports it has started. Restarting the loop sends a jackpot
            // request at once instead of waiting for the next three-second tick.
            if (coroutineUpdateJackpot != null)
            {
                StopCoroutine(coroutineUpdateJackpot);
            }
            coroutineUpdateJackpot = StartCoroutine(_UpdateJackpot());
        }

        /// <summary>
        /// Push of  server for A0T0-A0T7, Popup
        /// </summary>
        /// <param name="param">
        /// [0]: string Title
        /// </param>
        private void Push_ATH0(params object[] param)
        {
            // Shows the pushed message. Confirming clears the user info and goes to the home
            // scene, so the screen cannot stay open after this push.
            DialogExViewScript.Instance.ShowDialog((string)param[0], () =>
            {
                AppConfig.ClientConfig.UserInfo.ClearUserInfo();
                BtnBackClicked();
            }, "popup_tittle_thongbao", "popup_ok_dongy", true, DialogExViewScript.depth.nomarl, -1f);
        }

        /// <summary>
        /// Notify push ACC5, main profile information
        /// </summary>
        /// <param name="param">
        /// [0]: long Cash
        /// [1]: string BroadCastNotice
        /// </param>
        private void Push_ACC5(params object[] param)
        {
            // set cash
            AppConfig.ClientConfig.UserInfo.CASH = (long)param[0];
            // The pushed balance replaces CASH outright and is tweened onto the label, whether or
            // not a spin is in progress.
            UpdateUserCash(AppConfig.ClientConfig.UserInfo.CASH);

            // notice
            DialogExViewScript.Instance.ShowNotification((string)param[1]);
        }

        /// <summary>
        /// Reset game, clear button
        /// </summary>
        /// <param name="param"></param>
        private void ResetGame(params object[] param)
        {
            // Used by the timeout, the failed balance check and Response_SpinSLF2's error branch.
            // It turns off auto and boost, restores their sprites and unlocks every control.
            isSpinning = false;
            isAutoSpin = false;
            isBoost = false;
            btnAutoSpin.image.sprite = sprBtnAutoSpin;
            btnBoost.image.sprite = sprBtnBoost;
            btnBoost.interactable = true;
            btnAutoSpin.interactable = true;
            AllButtonInteractable(true);
        }

        #endregion

        #region Animate, Coroutin

        private IEnumerator _StartAnimateSpin(byte[][] map)
        {
            AppConfig.ClientConfig.Sound.PlaySound(AppConfig.ClientConfig.Sound.SoundId.Slot_ItemMoving);
            // With boost on, every staggered wait in this coroutine is halved.
            float timeScale = isBoost ? boostTimeScale : 1;

            // roll
            // ------------------------------------------------------------------
            for (int i = 0; i < columns.Count; i++)
            {
                // Each column starts spinning and, after a short stagger, receives its final
                // sprites. Server values are 1-based, so a 3 shows sprResults[2].
                columns[i].Spin();
                yield return new WaitForSecondsRealtime(TIME_INTERVAL_ROLL * timeScale);
                columns[i].SetResult(new Sprite[] { sprResults[map[i][0] - 1], sprResults[map[i][1] - 1], sprResults[map[i][2] - 1] });
            }
            yield return new WaitForSecondsRealtime(TIME_ROLL * timeScale);

            // show result
            // -------------------------------------------------------------------
            for (int i = 0; i < columns.Count; i++)
            {
                // Columns stop one at a time. Both the field and the argument are set to the same
                // handler, which plays the stop sound.
                columns[i].onAnimShowResultEnded = ColumnShowResultEnded;
                columns[i].ShowResult(ColumnShowResultEnded);
                yield return new WaitForSecondsRealtime(TIME_END_INTERVAL_ROLL * timeScale);
            }
            // This last half second is not scaled. Five columns take 0.75 + 0.8 + 1.75 + 0.5 = 3.8
            // s normally, and 0.375 + 0.4 + 0.875 + 0.5 = 2.15 s with boost.
            yield return new WaitForSecondsRealtime(0.5f);

            // spined
            // ---------------------------------------------------
            Spined();

            yield return null;
        }

        private void ColumnShowResultEnded(int idx)
        {
            // Plays one stop sound per column. The index is not used.
            AppConfig.ClientConfig.Sound.PlaySound(AppConfig.ClientConfig.Sound.SoundId.Slot_ItemMoved);
        }

        private void Spined()
        {
            // Does nothing when the response was cleared by the error branch.
            if (curResponseSpin == null) { return; }

            // Check big win before end spin
            Action checkBigWin = () =>
            {
                // check big win
                if (curResponseSpin.BigType == (int)EBigwin.BIGWIN)
                {
                    // Big and mega wins play their effect with WinCash and only then show the
                    // result. Any other BigType goes straight to ShowResult.
                    bigWinEffect.Show(curResponseSpin.WinCash, () =>
                    {
                        ShowResult(true);
                    });
                }
                else if (curResponseSpin.BigType == (int)EBigwin.MEGA_WIN)
                {
                    megaWinEffect.Show(curResponseSpin.WinCash, () =>
                    {
                        ShowResult(true);
                    });
                }
                else
                {
                    ShowResult(true);
                }
            };

            // Setup callback
            Action cbAfterShowFreeSpin = () =>
            {
                // if is Free Spin
                if (curResponseSpin.FreeSpin > 0)
                {
                    tfFreeSpin.gameObject.SetActive(true);
                    // Awarded free spins add to those left. For example, 2 remaining plus 5
                    // awarded makes 7. Because the count is now positive, ShowResult chains the
                    // next spin automatically.
                    freeSpinCount += curResponseSpin.FreeSpin;
                    textFreeSpin.text = string.Format("Lượt quay miễn phí: {0}", Utils.formatNumber(freeSpinCount));
                    freeSpinEffect.Show(curResponseSpin.FreeSpin, checkBigWin);
                }
                else
                {
                    checkBigWin();
                }
            };

            // if jackpot, all feature is disalbed
            if (curResponseSpin.BigType == (int)EBigwin.JACKPOT)
            {
                // A jackpot skips the bonus, free spins and line display. After the effect it
                // stops auto and boost, unlocks every control, and shows the win and the server
                // balance directly.
                jackpotEffect.Show(curResponseSpin.WinCash, () =>
                {
                    isAutoSpin = false;
                    isBoost = false;
                    isSpinning = false;
                    btnAutoSpin.image.sprite = sprBtnAutoSpin;
                    btnBoost.image.sprite = sprBtnBoost;
                    btnAutoSpin.interactable = true;
                    btnBoost.interactable = true;
                    AllButtonInteractable(true);

                    UpdateTextWinNow(curResponseSpin.WinCash);
                    UpdateUserCash(AppConfig.ClientConfig.UserInfo.CASH);
                });
            }
            // Bonus, if bonus <= 0, show FreeSpin
            else if (curResponseSpin.Bonus.Length > 0)
            {
                // A non-empty Bonus array runs the bonus round first. The order is bonus, then
                // free spins, then big win, then the result.
                bonus.Show(curResponseSpin.Bonus, cbAfterShowFreeSpin);
            }
            // Or, free spin
            else
            {
                cbAfterShowFreeSpin();
            }
        }

        private void UpdateTextWinNow(long newCash)
        {
            long startValue = Utils.StringToLong(textWinNow.text);
            // Starts the tween from the value parsed off the label, so counting continues from
            // what is on screen. The completion callback writes the exact target. Boost shortens
            // the 0.7 s duration to 0.35 s.
            DOTween.To(() => startValue, x => startValue = x, newCash, 0.7f * (isBoost ? boostTimeScale : 1)).OnUpdate(() => textWinNow.text = Utils.formatNumber(startValue)).OnComplete(() => textWinNow.text = Utils.formatNumber(newCash));
        }

        private void UpdateUserCash(long newCash)
        {
            long startValue = Utils.StringToLong(textSoDu.text);
            // Same count-up pattern for the balance label, with a fixed 0.5 s that boost does not
            // change.
            DOTween.To(() => startValue, x => startValue = x, newCash, 0.5f).OnUpdate(() => textSoDu.text = Utils.formatNumber(startValue)).OnComplete(() => textSoDu.text = Utils.formatNumber(newCash));
        }

        private void UpdateTextJackpot(long newCash)
        {
            long startValue = Utils.StringToLong(textJackpot.text);
            // Same count-up pattern for the jackpot label, driven by the three-second polling
            // responses.
            DOTween.To(() => startValue, x => startValue = x, newCash, 0.5f).OnUpdate(() => textJackpot.text = Utils.formatNumber(startValue)).OnComplete(() => textJackpot.text = Utils.formatNumber(newCash));
        }

        private void ShowResult(bool showLine)
        {
            UpdateTextWinNow(curResponseSpin.WinCash);
            // Both labels now catch up to WinCash and the server's CurrentCash, which was stored
            // when the spin response arrived.
            UpdateUserCash(AppConfig.ClientConfig.UserInfo.CASH);

            // Runs after the all-lines flash. In manual play it unlocks the controls and clears
            // isSpinning, so a new spin may start while single lines are still cycling. That
            // spin's StopShowResult then stops the coroutine, and cbNotice does not run.
            Action cb = () =>
            {
                // enable disable tat ca button neu them max, bet, auto, freespin
                if (!isAutoSpin && !isBoost && freeSpinCount <= 0)
                {
                    AllButtonInteractable(true);
                    isSpinning = false;
                }
            };
            // Runs when the line display finishes. With auto, boost or free spins left, it starts
            // the next spin, which checks the balance again and may end the chain through
            // ResetGame.
            Action cbNotice = () =>
            {
                // Neu khong thi tiep tuc
                isSpinning = false;
                if (!isAutoSpin && !isBoost && freeSpinCount <= 0)
                {
                    AllButtonInteractable(true);
                }
                else
                {
                    // dung auto va min shot thi repeat liem tuc, kiem them freespin
                    BtnSpinClicked();
                }
            };

            // Show results, than show new popup if is necessary
            if (showLine)
            {
                if (coroutineShowLine != null)
                {
                    // Only one line display runs at a time.
                    StopCoroutine(coroutineShowLine);
                }
                coroutineShowLine = StartCoroutine(_ShowLineResult(cb, cbNotice));
            }
            else
            {
                isSpinning = false;
                // Without line display, the same continue-or-unlock decision is made immediately.
                if (!isAutoSpin && !isBoost && freeSpinCount <= 0)
                {
                    AllButtonInteractable(true);
                }
                else
                {
                    // dung auto va min shot thi repeat liem tuc, kiem them freespin
                    BtnSpinClicked();
                }
            }
        }

        private void StopShowResult()
        {
            // Hides every payline overlay and the win badge, and stops the line coroutine. Every
            // spin start calls it, so old highlights never sit over new reels.
            for (int i = 0; i < tfLines.childCount; i++)
            {
                tfLines.GetChild(i).gameObject.SetActive(false);
            }
            tfImageWinCash.gameObject.SetActive(false);
            if (coroutineShowLine != null)
            {
                StopCoroutine(coroutineShowLine);
            }
        }

        private IEnumerator _ShowLineResult(Action cbShowedAllLine, Action cb = null)
        {
            // The boost state is read once, so toggling boost mid-display does not change this
            // display's speed.
            float timeScale = isBoost ? boostTimeScale : 1;
            for (int i = 0; i < tfLines.childCount; i++)
            {
                tfLines.GetChild(i).gameObject.SetActive(false);
            }

            // Show all win line before showing one by one
            long totalLineCash = 0;
            // Sums the line wins. For example, lines paying 200, 300 and 0 give 500. The flash of
            // all lines runs only when that sum is positive.
            for (int i = 0; i < curResponseSpin.WinLines.Length; i++)
            {
                totalLineCash += curResponseSpin.WinLines[i].WinCash;
            }
            if (curResponseSpin.WinLines.Length > 0 && totalLineCash > 0)
            {
                AppConfig.ClientConfig.Sound.PlaySound(AppConfig.ClientConfig.Sound.SoundId.Slot_WinLines);
                for (int i = 0; i < curResponseSpin.WinLines.Length; i++)
                {
                    Transform tfLine = tfLines.Find("Line" + curResponseSpin.WinLines[i].Index);
                    if (tfLine != null)
                    {
                        tfLine.gameObject.SetActive(true);
                    }
                }
                tfImageWinCash.gameObject.SetActive(true);
                textWinCash.text = "0";
                long startValue = 0;
                DOTween.To(() => startValue, x => startValue = x, totalLineCash, 0.4f * timeScale).OnUpdate(() => textWinCash.text = Utils.formatNumber(startValue)).OnComplete(() => textWinCash.text = Utils.formatNumber(totalLineCash));
                // The counter runs 0.4 s inside a 1 s hold (0.2 s and 0.5 s with boost). The lines
                // are then hidden for a short gap before the callback.
                yield return new WaitForSecondsRealtime(1 * timeScale);

                for (int i = 0; i < curResponseSpin.WinLines.Length; i++)
                {
                    Transform tfLine = tfLines.Find("Line" + curResponseSpin.WinLines[i].Index);
                    if (tfLine != null)
                    {
                        tfLine.gameObject.SetActive(false);
                    }
                }
                tfImageWinCash.gameObject.SetActive(false);
                yield return new WaitForSecondsRealtime(0.5f * timeScale);
            }

            // perform callback
            cbShowedAllLine();

            // show one by one
            if (freeSpinCount <= 0 && curResponseSpin.WinLines.Length > 0 && !isBoost)
            {
                // The one-by-one pass is skipped during free spins and boost, so chained spins are
                // not delayed. Auto spin still shows it before cbNotice spins again.
                for (int i = 0; i < curResponseSpin.WinLines.Length; i++)
                {
                    var winLine = curResponseSpin.WinLines[i];
                    var tfLine = tfLines.Find("Line" + winLine.Index);
                    // Lines that pay nothing or have no overlay are skipped, with no wait.
                    if (tfLine != null && winLine.WinCash > 0)
                    {
                        AppConfig.ClientConfig.Sound.PlaySound(AppConfig.ClientConfig.Sound.SoundId.Slot_WinLine);
                        tfLine.gameObject.SetActive(true);
                        tfImageWinCash.gameObject.SetActive(true);
                        textWinCash.text = "0";
                        long startValue = 0;
                        DOTween.To(() => startValue, x => startValue = x, winLine.WinCash, 0.4f * timeScale).OnUpdate(() => textWinCash.text = Utils.formatNumber(startValue)).OnComplete(() => textWinCash.text = Utils.formatNumber(winLine.WinCash));

                        byte[] line = lines[winLine.Index];
                        for (int j = 0; j < line.Length; j++)
                        {
                            // Only the cells on the line whose MainSlots value equals winLine.Icon
                            // are animated.
                            if (curResponseSpin.MainSlots[j][line[j]] == winLine.Icon)
                            {
                                Animator anim = null;
                                switch (line[j])
                                {
                                    // Row 0, 1 or 2 selects imgResult1, imgResult2 or imgResult3.
                                    // The animation plays on the Animator of that image's parent.
                                    case 0: anim = (columns[j].imgResult1.transform.parent).GetComponent<Animator>(); break;
                                    case 1: anim = (columns[j].imgResult2.transform.parent).GetComponent<Animator>(); break;
                                    case 2: anim = (columns[j].imgResult3.transform.parent).GetComponent<Animator>(); break;
                                }
                                if (anim != null)
                                {
                                    anim.Play("AnimItemWinEffect");
                                }
                            }
                        }
                        // Each paying line is shown for 0.8 s, followed by a 0.2 s gap, so three
                        // paying lines take about 3 s without boost.
                        yield return new WaitForSecondsRealtime(0.8f * timeScale);

                        tfLine.gameObject.SetActive(false);
                        tfImageWinCash.gameObject.SetActive(false);

                        // The same cells return to their idle animation, so the next line starts
                        // from rest.
                        for (int j = 0; j < line.Length; j++)
                        {
                            if (curResponseSpin.MainSlots[j][line[j]] == winLine.Icon)
                            {
                                Animator anim = null;
                                switch (line[j])
                                {
                                    case 0: anim = (columns[j].imgResult1.transform.parent).GetComponent<Animator>(); break;
                                    case 1: anim = (columns[j].imgResult2.transform.parent).GetComponent<Animator>(); break;
                                    case 2: anim = (columns[j].imgResult3.transform.parent).GetComponent<Animator>(); break;
                                }
                                if (anim != null)
                                {
                                    anim.Play("AnimItemWinIdle");
                                }
                            }
                        }

                        yield return new WaitForSecondsRealtime(0.2f * timeScale);
                    }
                }
            }

            // finish
            if (cb != null)
            {
                // In manual play controls may already be unlocked by the earlier callback. This
                // final step decides whether the next spin starts.
                cb();
            }
            yield return null;
        }

        #endregion

        #region Controllers

        #region Time out

        private void StartTimeOut()
        {
            if (coroutineTimeOut != null)
            {
                StopCoroutine(coroutineTimeOut);
            }
            // Any running timer is replaced, so only the latest spin's 15 seconds count.
            coroutineTimeOut = StartCoroutine(_StartTimeOut());
        }

        private void StopTimeOut()
        {
            if (coroutineTimeOut != null)
            {
                StopCoroutine(coroutineTimeOut);
            }
        }

        private IEnumerator _StartTimeOut()
        {
            // A realtime wait ignores Time.timeScale. If no spin response arrives within 15
            // seconds, ResetGame unlocks the screen.
            yield return new WaitForSecondsRealtime(15);
            ResetGame();
        }

        #endregion

        /// <summary>
        /// Update jackpot coroutine for requesting update jackpot value
        /// </summary>
        /// <returns></returns>
        private IEnumerator _UpdateJackpot()
        {
            while (true)
            {
                // Skips a request when there is no controller or no bets, but keeps looping. It
                // reads betIdx each time, so polls follow bet changes.
                if (Controller != null && bets != null && bets.Length > 0)
                {
                    Controller.OnHandleUIEvent("Request_UpdateJackpotSLT0", bets[betIdx]);
                }
                yield return new WaitForSecondsRealtime(3);
            }
        }

        #endregion

        #region Local handler

        /// <summary>
        /// Use for change cash
        /// </summary>
        /// <param name="Code">EventCode</param>
        /// <param name="Type">EventType</param>
        /// <param name="Msg">String Message</param>
        public void HandleMessage(MessageCode Code, MessageType Type, object Msg)
        {
            // Only APP CashChanged messages are handled. The label tweens to the CASH value that
            // is already stored.
            if (Code == MessageCode.APP && Type == MessageType.CashChanged)
            {
                UpdateUserCash(AppConfig.ClientConfig.UserInfo.CASH);
            }
        }

        #endregion

        #region Publish Method

        /// <summary>
        /// Because we show loading in our screen
        /// </summary>
        /// <param name="parameters"></param>
        protected override void HideLoadingProgress(params object[] parameters)
        {
            base.HideLoadingProgress(parameters);
        }

        /// <summary>
        /// Because we show loading in our screen
        /// </summary>
        /// <param name="parameters"></param>
        protected override void HideReconnecting(params object[] parameters)
        {
            base.HideReconnecting(parameters);
            // Hides the shared loading indicator that OpenReconnecting showed.
            DialogExViewScript.Instance.ShowLoading(false);
        }

        /// <summary>
        /// Because we show loading in our screen
        /// </summary>
        /// <param name="parameters"></param>
        protected override void OpenRetryPopup(params object[] parameters)
        {
            base.OpenRetryPopup(parameters);
            DialogExViewScript.Instance.ShowLoading(false);
            // After the retry popup opens, the loading indicator hides and the network is started
            // again.
            Network.Network.StartNetwork();
        }

        /// <summary>
        /// Because we show loading in our screen
        /// </summary>
        /// <param name="parameters"></param>
        protected override void OpenReconnecting(params object[] parameters)
        {
            base.OpenReconnecting(parameters);
            // Shows the shared loading indicator while reconnecting. HideReconnecting hides it
            // again.
            DialogExViewScript.Instance.ShowLoading(true);
        }

        /// <summary>
        /// Because we show loading in our screen
        /// </summary>
        /// <param name="parameters"></param>
        protected override void OpenLoadingProgress(params object[] parameters)
        {
            base.OpenLoadingProgress(parameters);
        }

        #endregion
    }
}
