/*
 * Runs the higher-or-lower card screen. Button presses become named controller requests
 * (Request_HOL0, Request_HOL1, Request_HOL2, Request_UpdateJackpotSLT0), and the view is redrawn
 * from the matching responses and from the HOL5 push. Opening the panel locks every button, asks
 * for any saved round with HOL0, picks a default stake and starts a jackpot poll every 3 seconds;
 * closing it resets the board. HOL1 and HOL2 responses are stored in curResponse, dispatched by
 * their type, and shown after a one-second card spin, after which the guess buttons are enabled
 * from the new card's rank. A card arrives as a number whose last decimal digit is the suit and
 * whose leading digits are the rank from 2 to 14; CardToPos, CardToString and UpdateHistory each
 * decode it this way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Base.Utils;
using Broadcast;
using DG.Tweening;
using GameProtocol.HOL;
using BrareVo.Home;
using BrareVo.Home.View;
using BrareVo.Pokemon;
using UnityEngine;
using UnityEngine.UI;
using View.DialogEx;

namespace BrareVo.CaoThap
{
    /// <summary>
    /// View script whose controller is the CaoThapController built in CreateController; every
    /// server request goes through Controller.OnHandleUIEvent with a request name.
    /// </summary>
    public class CaoThapScript : CoreBase.ViewScript
    {
        /// <summary>
        /// Set by the first instance to wake; DestroyGameScript sets it back to null.
        /// </summary>
        public static CaoThapScript Instance;
        [SerializeField] private CaoThapInGame inGame;
        [Header("Button")]
        [SerializeField] private Button btnClose;
        [SerializeField] private Button btnHistory;
        [SerializeField] private Button btnVinhDanh;
        [SerializeField] private Button btnGuide;
        [SerializeField] private Button btnPlay;
        [SerializeField] private Button btnHight;
        [SerializeField] private Button btnLow;
        [SerializeField] private Button btnAnNon;
        [SerializeField] private Transform tfButtonPayBets;

        [Header("Images")]
        [SerializeField] private Image imgCurCard;
        /// <summary>
        /// Animated card used by _StartSpin, which calls its Spin, SetResult and ShowResult in that
        /// order.
        /// </summary>
        [SerializeField] private CaoThapCard card;
        /// <summary>
        /// Each child is an ace slot; UpdateCardAces hides the first n children when n aces are
        /// collected.
        /// </summary>
        [SerializeField] private Transform tfCardAces;
        /// <summary>
        /// The first child is the row template cloned by UpdateHistory; the other children are the
        /// rows on show.
        /// </summary>
        [SerializeField] private Transform tfHistories;
        [SerializeField] private Image imgWinEffect;

        [Header("Texts")]
        [SerializeField] private Text textCurCash;
        [SerializeField] private Text textHighCash;
        [SerializeField] private Text textLowCash;
        [SerializeField] private Text textTimeLeft;
        [SerializeField] private Text textJackpot;
        [SerializeField] private Text textWinEffect;

        [Header("Popups")]
        [SerializeField] private CaoThapPopupGuideScript popupGuide;
        [SerializeField] private CaoThapPopupHistoryScript popupHistory;
        [SerializeField] private CaoThapPopupVinhDanhScript popupVinhDanh;
        [SerializeField] private PokemonBigWin jackpotEffect;
        [SerializeField] private TrenDuoiToast toast;

        [Header("Sprites")]
        [SerializeField] private Sprite[] sprCards;
        [SerializeField] private Sprite sprCardBack;
        [SerializeField] private Sprite sprBtnBetNormal;
        [SerializeField] private Sprite sprBtnBetSelected;
        [SerializeField] private Sprite sprCardSuitCo;
        [SerializeField] private Sprite sprCardSuitRo;
        [SerializeField] private Sprite sprCardSuitTep;
        [SerializeField] private Sprite sprCardSuitBich;

        /// <summary>
        /// True while inGame is enabled; _UpdateJackpot stops polling once it turns false, and
        /// Push_HOL5 plays the win effect only while it is true.
        /// </summary>
        private bool isShow;
        /// <summary>
        /// Handle to the running countdown, kept so each new countdown stops the old one first.
        /// </summary>
        private Coroutine coroutineTimeLeft;
        private bool betInited;
        /// <summary>
        /// Stake amounts, taken from the CAO_THAP game config when the panel opens, or a single 100
        /// fallback; empty until then.
        /// </summary>
        private long[] bets = new long[0];
        /// <summary>
        /// Index of the selected stake; bets[betIdx] is read in many places, so it must stay in
        /// range whenever bets is non-empty.
        /// </summary>
        private int betIdx;
        /// <summary>
        /// Last HOL1 or HOL2 response; ProcessData picks its handler from the runtime type.
        /// </summary>
        private object curResponse;
        /// <summary>
        /// Jackpot poll handle; it is stopped before each restart so only one poll runs.
        /// </summary>
        private Coroutine coroutineUpdateJackpot;

        private GameObject hisTemplate;

        protected override Interface.IController CreateController()
        {
            return new CaoThapController(this);
        }

        protected override void InitGameScriptInAwake()
        {
            base.InitGameScriptInAwake();
            if (Instance == null) 
            { 
                Instance = this;
            }
            // The template is taken and hidden before any rows are cloned, and UpdateHistory
            // destroys only active children, so the template is never removed.
            hisTemplate = tfHistories.GetChild(0).gameObject;
            hisTemplate.gameObject.SetActive(false);

            // Runs each time inGame becomes active. It fades in while scaling from 1.5 to 1.2 over
            // 0.3s, clears the card, then locks every button before sending Request_HOL0;
            // Response_HOL0 unlocks whatever applies.
            inGame.onEnableListener = () => {
                isShow = true;
                inGame.transform.localScale = new Vector3(1.5f, 1.5f, 0.0f);
                inGame.GetComponent<CanvasGroup>().alpha = 0.0f;
                inGame.GetComponent<CanvasGroup>().DOFade(1f, 0.3f);
                inGame.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f);
                toast.gameObject.SetActive(false);
                card.ResetUI();
                btnClose.interactable = true;
                if (Controller != null)
                {
                    DisableAllButton();
                    Controller.OnHandleUIEvent("Request_HOL0");
                }
                // Stakes come from the config; the fallback keeps a one-stake list so bets[betIdx]
                // still works.
                if (ButtonMiniGameScript.DicGameConfig != null &&  ButtonMiniGameScript.DicGameConfig.ContainsKey("CAO_THAP"))
                {
                    bets = ButtonMiniGameScript.DicGameConfig["CAO_THAP"].Blinds;
                } else
                {
                    bets = new long[] { 100 };
                }
                // Default stake by balance: above 2,000,000 picks index 3, above 500,000 index 2,
                // above 100,000 index 1, else 0. A balance of 600,000 picks index 2.
                if (AppConfig.ClientConfig.UserInfo.CASH > 2000000)
                {
                    betIdx = 3;
                }
                else if (AppConfig.ClientConfig.UserInfo.CASH > 500000)
                {
                    betIdx = 2;
                }
                else if (AppConfig.ClientConfig.UserInfo.CASH > 100000)
                {
                    betIdx = 1;
                } else
                {
                    betIdx = 0;
                }
                // Clamp to the last stake when the config has fewer entries; an empty list gives
                // -1 here, which InitBtnBets turns into 0.
                if (betIdx >= bets.Length) betIdx = bets.Length - 1;
                InitBtnBets();
                // Any earlier poll is stopped first so reopening the panel does not stack pollers.
                if (coroutineUpdateJackpot != null)
                {
                    StopCoroutine(coroutineUpdateJackpot);
                }
                coroutineUpdateJackpot = StartCoroutine(_UpdateJackpot());
            };
            // Deactivation, for example at the end of the Show(false) tween, returns the board to
            // the idle state.
            inGame.onDisableListener = () => {
                isShow = false;
                toast.gameObject.SetActive(false);
                ResetGame();
            };
            // The controller-start handler is registered in Awake; the response handlers are
            // registered in Start, after the button listeners are added.
            RegisterUpdateEvent(Response_ControllerStarted);
            // Closes the screen when the CLOSE_FEATURE_POPUP topic fires; DestroyGameScript
            // unsubscribes.
            EventManager.Instance.SubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, OtherUserLogined);
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
            Init();
            RegisterUpdateEvent(Response_HOL0);
            RegisterUpdateEvent(Response_HOL1);
            RegisterUpdateEvent(Response_HOL2);
            RegisterUpdateEvent(Response_UpdateJackpotSLT0);
            RegisterUpdateEvent(Push_HOL5);
        }

        protected override void DestroyGameScript()
        {
            base.DestroyGameScript();
            Instance = null;
            EventManager.Instance.UnSubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, OtherUserLogined);
        }

        private void Init()
        {
            AddButtonListenner();
        }

        /// <summary>
        /// Shows one button per stake and hides the surplus buttons; the selected stake gets the
        /// selected sprite and every label gets its abbreviated amount.
        /// </summary>
        private void InitBtnBets()
        {
            betInited = true;
            if (betIdx >= bets.Length || betIdx < 0)
                betIdx = 0;
            for (int i = 0; i < tfButtonPayBets.childCount; i++)
            {
                var button = tfButtonPayBets.GetChild(i);
                if (i < bets.Length)
                {
                    button.gameObject.SetActive(true);
                    if (i == betIdx)
                        button.GetComponent<Image>().sprite = sprBtnBetSelected;
                    else
                        button.GetComponent<Image>().sprite = sprBtnBetNormal;
                    button.Find("Text").GetComponent<Text>().text = bets[i].abbreviateNumber(2);
                    // The copy gives each closure its own index; capturing i would share the
                    // single loop variable.
                    var _i = i;
                    // Old listeners are removed first because this runs on every open, and adding
                    // alone would stack handlers.
                    button.GetComponent<Button>().onClick.RemoveAllListeners();
                    button.GetComponent<Button>().onClick.AddListener(() => BtnPayBetClicked(_i));
                }
                else
                {
                    button.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Each button is wired only if it is assigned, so an unassigned button is skipped.
        /// </summary>
        private void AddButtonListenner()
        {
            if (btnClose)
            {
                btnClose.onClick.AddListener(BtnCloseClicked);
            }
            if (btnVinhDanh)
            {
                btnVinhDanh.onClick.AddListener(BtnVinhDanhClicked);
            }
            if (btnGuide)
            {
                btnGuide.onClick.AddListener(BtnGuideClicked);
            }
            if (btnHistory)
            {
                btnHistory.onClick.AddListener(BtnHistoryClicked);
            }
            if (btnPlay)
            {
                btnPlay.onClick.AddListener(BtnPlayClicked);
            }
            if (btnHight)
            {
                btnHight.onClick.AddListener(BtnHightClicked);
            }
            if (btnLow)
            {
                btnLow.onClick.AddListener(BtnLowClicked);
            }
            if (btnAnNon)
            {
                btnAnNon.onClick.AddListener(BtnAnNonClicked);
            }
        }

        /// <summary>
        /// Selects a stake. Only visible buttons get their sprites updated, the chosen amount is
        /// shown as the current cash, and that stake's jackpot is requested at once instead of
        /// waiting for the 3-second poll. Response_HOL0 also calls this to restore the stake of a
        /// saved round.
        /// </summary>
        private void BtnPayBetClicked(int idx)
        {
            betIdx = idx;
            for (int i = 0; i < tfButtonPayBets.childCount; i++)
            {
                var button = tfButtonPayBets.GetChild(i);
                if (button.gameObject.activeSelf)
                {
                    if (i == idx)
                    {
                        button.GetComponent<Image>().sprite = sprBtnBetSelected;
                        textCurCash.text = Utils.formatNumber(bets[betIdx]);
                    }
                    else
                    {
                        button.GetComponent<Image>().sprite = sprBtnBetNormal;
                    }
                }
            }
            if (Controller != null)
            {
                Controller.OnHandleUIEvent("Request_UpdateJackpotSLT0", bets[betIdx]);
            }
        }

        private void BtnCloseClicked()
        {
            Show(false);
        }

        private void BtnHistoryClicked()
        {
            popupHistory.Show(true);
        }

        private void BtnVinhDanhClicked()
        {
            popupVinhDanh.Show(true);
        }

        private void BtnGuideClicked()
        {
            popupGuide.Show(true);
        }

        private void BtnPlayClicked()
        {
            // Guard needed before bets[betIdx] is read below.
            if (bets.Length == 0)
            {
                toast.Show("Mức cược không hợp lệ, vui lòng thử lại.");
                return;
            }
            // The balance check is local; the dialog callback opens the charging popup only if its
            // initializer exists.
            if (AppConfig.ClientConfig.UserInfo.CASH < bets[betIdx])
            {
                DialogExViewScript.Instance.ShowDialog("Số dư không đủ, vui lòng nạp thêm.", () =>
                {
                    if (Home.ChargingBox.ChargingBoxInitializer.Instance)
                    {
                        Home.ChargingBox.ChargingBoxInitializer.Instance.ShowPopup(true);
                    }
                });
                return;
            }
            // Stake choice, Play and Close stay locked until the reply arrives; the spin callback
            // re-enables Close, and ResetGame re-enables them all.
            for (int i = 0; i < tfButtonPayBets.childCount; i++)
            {
                tfButtonPayBets.GetChild(i).GetComponent<Button>().interactable = false;
            }
            btnPlay.gameObject.SetActive(false);
            btnClose.interactable = false;
            Controller.OnHandleUIEvent("Request_HOL1", bets[betIdx]);
        }

        /// <summary>
        /// Higher sends 2 in Request_HOL2. All three choices lock the guess buttons and Close
        /// first, so no second request can be clicked before the response.
        /// </summary>
        private void BtnHightClicked()
        {
            btnHight.interactable = false;
            btnLow.interactable = false;
            btnAnNon.interactable = false;
            btnClose.interactable = false;
            Controller.OnHandleUIEvent("Request_HOL2", (byte)2);
        }

        /// <summary>
        /// Lower sends 1.
        /// </summary>
        private void BtnLowClicked()
        {
            btnHight.interactable = false;
            btnLow.interactable = false;
            btnAnNon.interactable = false;
            btnClose.interactable = false;
            Controller.OnHandleUIEvent("Request_HOL2", (byte)1);
        }

        /// <summary>
        /// Cash-out sends 0.
        /// </summary>
        private void BtnAnNonClicked()
        {
            btnHight.interactable = false;
            btnLow.interactable = false;
            btnAnNon.interactable = false;
            btnClose.interactable = false;
            Controller.OnHandleUIEvent("Request_HOL2", (byte)0);
        }

        /// <summary>
        /// Showing only activates inGame, which fires onEnableListener. Hiding fades out and scales
        /// to 1.5 over 0.3s, then deactivates, which fires onDisableListener.
        /// </summary>
        public void Show(bool show)
        {
            if (show)
            {
                inGame.gameObject.SetActive(true);
            } else
            {
                inGame.GetComponent<CanvasGroup>().DOFade(0f, 0.3f);
                inGame.transform.DOScale(new Vector3(1.5f, 1.5f, 1.0f), 0.3f).OnComplete(() => inGame.gameObject.SetActive(false));
            }
        }

        /// <summary>
        /// Closes the screen when the topic subscribed in Awake fires.
        /// </summary>
        private void OtherUserLogined()
        {
            Show(false);
        }

        /// <summary>
        /// Restores state after opening. An error shows its message and resets. Otherwise the saved
        /// stake is reselected if it is in bets, and a CurrentCard of 0 means no round is running.
        /// </summary>
        private void Response_HOL0(params object[] param)
        {
            var response = (HOL0_Response)param[0];
            if (response.ErrorCode != 0)
            {
                toast.Show(response.ErrorMsg);
                ResetGame();
                return;
            }

            var index = Array.IndexOf(bets, response.Blind);
            if (index > -1)
            {
                BtnPayBetClicked(index);
            }
            if (response.CurrentCard == 0)
            {
                ResetGame();
            }
            else
            {
                // A round is in progress: show its card, keep Play hidden and keep the stake
                // buttons locked.
                imgCurCard.sprite = sprCards[CardToPos(response.CurrentCard)];
                btnPlay.gameObject.SetActive(false);
                for (int i = 0; i < tfButtonPayBets.childCount; i++)
                {
                    tfButtonPayBets.GetChild(i).GetComponent<Button>().interactable = false;
                }

                // The rank is every digit but the last. Higher is allowed below 14 and lower above
                // 2: card 72 has rank 7 and enables both, card 142 has rank 14 and enables only
                // lower.
                var cardStr = response.CurrentCard.ToString();
                var rank = int.Parse(cardStr.Substring(0, cardStr.Length - 1));
                btnHight.interactable = rank < 14;
                btnLow.interactable = rank > 2;
                textHighCash.gameObject.SetActive(btnHight.interactable);
                textLowCash.gameObject.SetActive(btnLow.interactable);
                // Cash-out is allowed only once the history holds at least two cards.
                btnAnNon.interactable = response.CardHistories.Length > 1;
                textCurCash.text = Utils.formatNumber(response.CurrentBlind);
            }
            // These texts are filled in both branches, so the idle board also shows the server's
            // figures.
            textHighCash.text = Utils.formatNumber(response.HighCash);
            textLowCash.text = Utils.formatNumber(response.LowCash);
            textTimeLeft.text = Utils.GetFormattedTime(response.RemainTime);
            UpdateHistory(response.CardHistories);
            UpdateCardAces(response.JackpotCards);

            // Restart the countdown from the server's remaining time; none runs when that time is
            // 0 or less.
            if (coroutineTimeLeft != null)
                StopCoroutine(coroutineTimeLeft);
            if (response.RemainTime > 0)
                coroutineTimeLeft = StartCoroutine(_CountDown(new Text[] { textTimeLeft }, response.RemainTime));
        }

        /// <summary>
        /// Deal response: an error message resets the board, otherwise the response is stored and
        /// shown by ProcessDataHOL1.
        /// </summary>
        private void Response_HOL1(params object[] param)
        {
            var response = (HOL1_Response)param[0];
            if (response.ErrorCode != 0)
            {
                toast.Show(response.ErrorMsg);
                ResetGame();
                return;
            }
            curResponse = response;
            ProcessData();
        }
        
        /// <summary>
        /// Guess or cash-out response, handled the same way but shown by ProcessDataHOL2.
        /// </summary>
        private void Response_HOL2(params object[] param)
        {
            var response = (HOL2_Response)param[0];
            if (response.ErrorCode != 0)
            {
                toast.Show(response.ErrorMsg);
                ResetGame();
                return;
            }
            curResponse = response;
            ProcessData();
        }

        /// <summary>
        /// Server push: clears the round, applies the new balance and notifies home and broadcast
        /// listeners. The win effect with CurrentBlind appears only while the panel is shown, and
        /// it hides itself when its animation ends.
        /// </summary>
        private void Push_HOL5(params object[] param)
        {
            var push = (HOL5_Push)param[0];
            ResetGame();
            AppConfig.ClientConfig.UserInfo.CASH = push.CurrentCash;
            if (HomeScript.Instance != null)
            {
                HomeScript.Instance.UpdateUserMoney();
            }
            BroadcastReceiver.Instance.BroadcastMessage(MessageCode.APP, MessageType.CashChanged);
            if (isShow)
            {
                imgWinEffect.GetComponent<TrenDuoiAnimateListener>().onEnded = () =>
                {
                    imgWinEffect.gameObject.SetActive(false);
                };
                imgWinEffect.gameObject.SetActive(true);
                textWinEffect.text = "+" + Utils.formatNumber(push.CurrentBlind);
            }
        }

        /// <summary>
        /// Animates the jackpot text from the value it shows now to the new one over 0.3s;
        /// OnComplete writes the exact target so the final figure is always the server's.
        /// </summary>
        private void Response_UpdateJackpotSLT0(params object[] param)
        {
            var jackpot = (long)param[0];
            var startValue = textJackpot.text.StringToLong();
            DOTween.To(() => startValue, x => startValue = x, jackpot, 0.3f).OnUpdate(() =>
            {
                textJackpot.text = Utils.formatNumber(startValue);
            }).OnComplete(() => {
                textJackpot.text = Utils.formatNumber(jackpot);
            });
        }

        /// <summary>
        /// Restarts the jackpot poll when the controller reports it has started, stopping any poll
        /// already running.
        /// </summary>
        private void Response_ControllerStarted(params object[] param)
        {
            if (coroutineUpdateJackpot != null)
            {
                StopCoroutine(coroutineUpdateJackpot);
            }
            coroutineUpdateJackpot = StartCoroutine(_UpdateJackpot());
        }

        /// <summary>
        /// Rebuilds the recent-card row. Active rows are destroyed and one template clone is made
        /// per card, keeping only the last 10: 15 cards start at index 5, and an empty array leaves
        /// the row empty.
        /// </summary>
        private void UpdateHistory(byte[] history)
        {
            for (int i = 0; i < tfHistories.childCount; i++)
            {
                if (tfHistories.GetChild(i).gameObject.activeSelf)
                {
                    Destroy(tfHistories.GetChild(i).gameObject);
                }
            }
            // Have only 10 history items
            int start = 0;
            if (history.Length > 10)
            {
                start = history.Length - 10;
            }
            for (int i = start; i < history.Length; i++)
            {
                var his = Instantiate(hisTemplate, tfHistories);
                string[] CardLetter = {string.Empty, "A","2","3","4","5","6","7","8","9","10","J","Q","K"};
                // The last digit is the suit; digits 0 to 3 pick sprCardSuitCo, sprCardSuitRo,
                // sprCardSuitTep and sprCardSuitBich, and any other digit leaves no sprite.
                var hisStr = history[i].ToString();
                var currentSuit = Convert.ToUInt16(hisStr.Substring(hisStr.Length - 1, 1));
                Sprite sprSuitType = null;
                switch (currentSuit)
                {
                    case 0:
                        sprSuitType = sprCardSuitCo;
                        break;
                    case 1:
                        sprSuitType = sprCardSuitRo;
                        break;
                    case 2:
                        sprSuitType = sprCardSuitTep;
                        break;
                    case 3:
                        sprSuitType = sprCardSuitBich;
                        break;
                }
                // CardLetter has only indexes 0 to 13, so rank 14 is folded to slot 1 and shown as
                // A; card 143 gives A with the Bich sprite.
                var currentType = Convert.ToUInt16(hisStr.Substring(0, hisStr.Length - 1));
                if (currentType == 14)
                    currentType = 1;
                his.transform.GetChild(0).GetComponent<Text>().text = CardLetter[currentType];
                his.transform.GetChild(1).GetComponent<Image>().sprite = sprSuitType;
                his.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Child i stays visible only when i is at least cardAces: with 4 slots and 1 ace, slot 0
        /// hides and slots 1 to 3 show, and 0 aces shows them all.
        /// </summary>
        private void UpdateCardAces(byte cardAces)
        {
            for (int i = 0; i < tfCardAces.childCount; i++)
            {
                tfCardAces.GetChild(i).gameObject.SetActive(i >= cardAces);
            }
        }

        /// <summary>
        /// Only HOL1 and HOL2 responses are handled; any other value of curResponse does nothing.
        /// </summary>
        private void ProcessData()
        {
            if (curResponse is HOL1_Response)
            {
                ProcessDataHOL1();
                return;
            }
            if (curResponse is HOL2_Response)
            {
                ProcessDataHOL2();
            }
        }

        /// <summary>
        /// Applies a deal. The new balance is applied first. A CurrentCard below 20 decodes to no
        /// card, so the board goes back to idle and history and aces are refreshed; otherwise the
        /// card spins and the reveal callback fills in the round.
        /// </summary>
        private void ProcessDataHOL1()
        {
            HOL1_Response curHOL1Response = (HOL1_Response)curResponse;
            AppConfig.ClientConfig.UserInfo.CASH = curHOL1Response.CurrentCash;
            if (HomeScript.Instance != null)
            {
                HomeScript.Instance.UpdateUserMoney();
            }
            BroadcastReceiver.Instance.BroadcastMessage(MessageCode.APP, MessageType.CashChanged);
            // CardToPos returns -1 for no card; checking here keeps -1 from indexing sprCards
            // inside _StartSpin.
            if (CardToPos(curHOL1Response.CurrentCard) < 0)
            {
                ResetGame();
                UpdateHistory(curHOL1Response.CardHistories);
                UpdateCardAces(curHOL1Response.JackpotCards);
                return;
            }
            StartCoroutine(_StartSpin(curHOL1Response.CurrentCard, () =>
            {
                textCurCash.text = Utils.formatNumber(curHOL1Response.CurrentBlind);
                textHighCash.text = Utils.formatNumber(curHOL1Response.HighCash);
                textLowCash.text = Utils.formatNumber(curHOL1Response.LowCash);
                var cardStr = curHOL1Response.CurrentCard.ToString();
                var rank = int.Parse(cardStr.Substring(0, cardStr.Length - 1));
                btnHight.interactable = rank < 14;
                btnLow.interactable = rank > 2;
                textHighCash.gameObject.SetActive(btnHight.interactable);
                textLowCash.gameObject.SetActive(btnLow.interactable);
                if (coroutineTimeLeft != null)
                    StopCoroutine(coroutineTimeLeft);
                // The countdown starts 2 seconds under the server's time: a RemainTime of 30
                // counts from 28 down to 0.
                if (curHOL1Response.RemainTime > 0)
                    coroutineTimeLeft = StartCoroutine(_CountDown(new Text[] { textTimeLeft }, curHOL1Response.RemainTime - 2));
                UpdateHistory(curHOL1Response.CardHistories);
                UpdateCardAces(curHOL1Response.JackpotCards);
            }));
        }

        /// <summary>
        /// A CurrentCard of 0 means the round closed with a payout: reset, which allows Close, show
        /// the win effect with CurrentBlind and apply the new balance. Otherwise the next card spins
        /// and IsContinue decides whether guessing goes on.
        /// </summary>
        private void ProcessDataHOL2()
        {
            HOL2_Response curHOL2Response = (HOL2_Response)curResponse;
            if (curHOL2Response.CurrentCard == 0)
            {
                ResetGame();
                imgWinEffect.GetComponent<TrenDuoiAnimateListener>().onEnded = () =>
                {
                    imgWinEffect.gameObject.SetActive(false);
                };
                imgWinEffect.gameObject.SetActive(true);
                textWinEffect.text = "+" + Utils.formatNumber(curHOL2Response.CurrentBlind);

                AppConfig.ClientConfig.UserInfo.CASH = curHOL2Response.CurrentCash;
                if (HomeScript.Instance != null)
                {
                    HomeScript.Instance.UpdateUserMoney();
                }
                BroadcastReceiver.Instance.BroadcastMessage(MessageCode.APP, MessageType.CashChanged);
            } else
            {
                StartCoroutine(_StartSpin(curHOL2Response.CurrentCard, () =>
                {
                    textCurCash.text = Utils.formatNumber(curHOL2Response.CurrentBlind);
                    textHighCash.text = Utils.formatNumber(curHOL2Response.HighCash);
                    textLowCash.text = Utils.formatNumber(curHOL2Response.LowCash);
                    var cardStr = curHOL2Response.CurrentCard.ToString();
                    var rank = int.Parse(cardStr.Substring(0, cardStr.Length - 1));
                    textHighCash.gameObject.SetActive(btnHight.interactable);
                    textLowCash.gameObject.SetActive(btnLow.interactable);
                    // Continuing: the guesses are enabled by the new rank, cash-out is always
                    // allowed, and the countdown restarts 2 seconds short.
                    if (curHOL2Response.IsContinue)
                    {
                        btnHight.interactable = rank < 14;
                        btnLow.interactable = rank > 2;
                        textHighCash.gameObject.SetActive(btnHight.interactable);
                        textLowCash.gameObject.SetActive(btnLow.interactable);
                        btnAnNon.interactable = true;

                        if (coroutineTimeLeft != null)
                            StopCoroutine(coroutineTimeLeft);
                        if (curHOL2Response.RemainTime > 0)
                            coroutineTimeLeft = StartCoroutine(_CountDown(new Text[] { textTimeLeft }, curHOL2Response.RemainTime - 2));
                    }
                    else
                    {
                        // The round does not continue: three or more collected aces show the
                        // big-win effect with CurrentBlind, the guesses lock, the timer stops and
                        // the board resets one second later.
                        if (curHOL2Response.JackpotCards >= 3) {
                            jackpotEffect.Show(curHOL2Response.CurrentBlind);
                        }
                        btnHight.interactable = false;
                        btnLow.interactable = false;
                        btnAnNon.interactable = false;
                        if (coroutineTimeLeft != null)
                            StopCoroutine(coroutineTimeLeft);
                        Utils.delayTime(this, 1f, ResetGame);
                    }
                    // History and aces are refreshed after the reveal in both cases.
                    UpdateHistory(curHOL2Response.CardHistories);
                    UpdateCardAces(curHOL2Response.JackpotCards);
                }));
            }
        }

        /// <summary>
        /// Idle state: card back, Play, Close and stake buttons usable, guesses off, timer stopped
        /// at 00:00, current stake shown, history and aces cleared. The bets.Length check is there
        /// because this can run while bets is still empty.
        /// </summary>
        private void ResetGame()
        {
            imgCurCard.sprite = sprCardBack;
            btnPlay.gameObject.SetActive(true);
            btnPlay.interactable = true;
            btnClose.interactable = true;
            for (int i = 0; i < tfButtonPayBets.childCount; i++)
            {
                tfButtonPayBets.GetChild(i).GetComponent<Button>().interactable = true;
            }
            btnAnNon.interactable = false;
            btnHight.interactable = false;
            btnLow.interactable = false;
            textHighCash.gameObject.SetActive(false);
            textLowCash.gameObject.SetActive(false);

            if (coroutineTimeLeft != null)
                StopCoroutine(coroutineTimeLeft);
            textTimeLeft.text = "00:00";
            if (bets.Length > 0)
            {
                textCurCash.text = Utils.formatNumber(bets[betIdx]);
            }
            textHighCash.text = "0";
            textLowCash.text = "0";
            UpdateHistory(new byte[] { });
            UpdateCardAces(0);
            imgWinEffect.gameObject.SetActive(false);
        }

        /// <summary>
        /// The same board as ResetGame, but with Play and the stake buttons locked; used while
        /// waiting for the HOL0 reply.
        /// </summary>
        private void DisableAllButton()
        {
            imgCurCard.sprite = sprCardBack;
            btnPlay.gameObject.SetActive(true);
            btnPlay.interactable = false;
            for (int i = 0; i < tfButtonPayBets.childCount; i++)
            {
                tfButtonPayBets.GetChild(i).GetComponent<Button>().interactable = false;
            }
            btnAnNon.interactable = false;
            btnHight.interactable = false;
            btnLow.interactable = false;
            textHighCash.gameObject.SetActive(false);
            textLowCash.gameObject.SetActive(false);

            if (coroutineTimeLeft != null)
                StopCoroutine(coroutineTimeLeft);
            textTimeLeft.text = "00:00";
            if (bets.Length > 0)
            {
                textCurCash.text = Utils.formatNumber(bets[betIdx]);
            }
            textHighCash.text = "0";
            textLowCash.text = "0";
            UpdateHistory(new byte[] { });
            UpdateCardAces(0);
            imgWinEffect.gameObject.SetActive(false);
        }

        /// <summary>
        /// Maps a card number to its sprite index. The last digit is the suit, reordered 3→1, 1→2,
        /// 2→3, 0→4; the rest is the rank, with 14 folded to 1; index = (suit-1)*13 + (rank-1). So
        /// 143 gives 0, 20 gives 40 and 130 gives 51, while numbers below 20 give -1 for no card.
        /// </summary>
        public int CardToPos(int card)
        {
            if (card < 20)
            {
                return -1;
            }
            var cardStr = card.ToString();
            var cardSuit = int.Parse(cardStr.Substring(cardStr.Length - 1, 1));
            switch (cardSuit)
            {
                case 0:
                    cardSuit = 4;
                    break;
                case 1:
                    cardSuit = 2;
                    break;
                case 2:
                    cardSuit = 3;
                    break;
                case 3:
                    cardSuit = 1;
                    break;
            }
            var cardType = Convert.ToUInt16(cardStr.Substring(0, cardStr.Length - 1));
            if (cardType == 14) cardType = 1;
            return (cardSuit - 1) * 13 + (cardType - 1);
        }

        /// <summary>
        /// Same decoding as CardToPos, but it returns the rank letter plus the suit symbol: 143
        /// gives A♠ and 20 gives 2♥, while numbers below 20 give an empty string.
        /// </summary>
        public string CardToString(int card)
        {
            string[] CardSuit = { string.Empty, "♠", "♦", "♣", "♥" };
            string[] CardLetter = { string.Empty, "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
            if (card < 20)
            {
                return string.Empty;
            }
            var cardStr = card.ToString();
            var cardSuit = int.Parse(cardStr.Substring(cardStr.Length - 1, 1));
            switch (cardSuit)
            {
                case 0:
                    cardSuit = 4;
                    break;
                case 1:
                    cardSuit = 2;
                    break;
                case 2:
                    cardSuit = 3;
                    break;
                case 3:
                    cardSuit = 1;
                    break;
            }
            var cardType = Convert.ToUInt16(cardStr.Substring(0, cardStr.Length - 1));
            if (cardType == 14) cardType = 1;
            return CardLetter[cardType] + CardSuit[cardSuit];
        }

        /// <summary>
        /// Writes the time to every text once a second, using real time so it keeps running when
        /// Time.timeScale is 0. A time of 5 shows 5 down to 0 and finishes after 6 seconds, then
        /// calls done if one was given.
        /// </summary>
        private IEnumerator _CountDown(Text[] texts, long time, Action done = null)
        {
            foreach (Text text in texts)
            {
                text.text = Utils.GetFormattedTime(time);
            }
            for (long i = time; i >= 0; i--)
            {
                foreach (Text text in texts)
                {
                    text.text = Utils.GetFormattedTime(i);
                }
                yield return new WaitForSecondsRealtime(1);
            }
            if (done != null)
                done.Invoke();
            yield return null;
        }

        /// <summary>
        /// Keeps Close locked during the spin and sets the result sprite before waiting one
        /// real-time second. Close is re-enabled and the callback runs only after the reveal
        /// finishes.
        /// </summary>
        private IEnumerator _StartSpin(byte curCard, Action cbFinised)
        {
            btnClose.interactable = false;
            card.Spin();
            card.SetResult(sprCards[CardToPos(curCard)]);
            yield return new WaitForSecondsRealtime(1f);
            card.ShowResult(() =>
            {
                btnClose.interactable = true;
                cbFinised.Invoke();
            });
        }

        /// <summary>
        /// Requests the selected stake's jackpot every 3 real-time seconds while the panel is
        /// shown; the answer arrives in Response_UpdateJackpotSLT0. The loop ends by itself once
        /// isShow becomes false.
        /// </summary>
        private IEnumerator _UpdateJackpot()
        {
            while (isShow)
            {
                if (Controller != null && bets != null && bets.Length > 0)
                {
                    Controller.OnHandleUIEvent("Request_UpdateJackpotSLT0", bets[betIdx]);
                }
                yield return new WaitForSecondsRealtime(3);
            }
            yield return null;
        }

    }
}
