/*
 * Runs the mini poker view: it picks a default bet from the player's cash, builds one button per
 * bet level, sends spin requests through the controller and animates the returned cards column by
 * column before showing the win or jackpot effect. A spin goes through BtnSpinClicked,
 * Response_Spin, _StartAnimateSpin, the columns' result callback and Spined. isSpinning and the
 * locked buttons carry across those steps, and a 15-second timeout releases them if no reply
 * comes. Auto spin reuses the same chain, with Spined scheduling the next BtnSpinClicked while
 * isAutoSpin stays set. While the panel is shown, a coroutine asks for the current bet's jackpot
 * every three seconds, and each reply is tweened into the jackpot text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Base.Utils;
using CoreBase;
using DG.Tweening;
using GameProtocol.MPK;
using GameProtocol.SLT;
using BrareVo.Home;
using BrareVo.Home.ChargingBox;
using BrareVo.Home.View;
using BrareVo.Pokemon;
using Network;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View.ConnectingView;
using View.DialogEx;
using Broadcast;
using Listener;

namespace BrareVo.MiniPoker
{
    public class MiniPokerScript : ViewScript
    {
        [SerializeField] private MiniPokerInGame inGame;
        [SerializeField] private TrenDuoiToast toast;

        [Header("Button")] [SerializeField] private Button btnClose;
        [SerializeField] private Button btnSpin;
        [SerializeField] private Button btnAutoSpin;
        [SerializeField] private Button btnHistory;
        [SerializeField] private Button btnVinhDanh;
        [SerializeField] private Button btnGuide;

        [Header("Texts")] [SerializeField] private Text textJackpot;

        [Header("Images")] [SerializeField] private Image imgEventX4;

        [Header("")] [SerializeField] private Transform btnPays;

        [SerializeField] private List<MinipokerColumn> columns = new List<MinipokerColumn>();
        [SerializeField] public List<Sprite> sprCards = new List<Sprite>();
        [SerializeField] private MiniPokerWinEffect winEffect;
        [SerializeField] private MiniPokerSpinTextEffect spinTextEffect;
        [SerializeField] private MiniPokerPopupGuideViewScript popupGuide;
        [SerializeField] private MiniPokerPopupHistoryViewScript popupHistory;
        [SerializeField] private MiniPokerPopupVinhDanhViewScript popupVinhDanh;
        [SerializeField] private PokemonBigWin effectJackpot;

        [Header("Sprite")] [SerializeField] private Sprite sprBtnPaySelected;
        [SerializeField] private Sprite sprBtnPayNormal;

        /// <summary>
        /// Set only by the first instance to wake; destroying any instance clears it to null.
        /// </summary>
        public static MiniPokerScript Instance;

        private bool isAutoSpin;
        /// <summary>
        /// Real-time delays used by _StartAnimateSpin: TIME_INTERVAL_ROLL between starting a column
        /// and setting its card, TIME_ROLL before the reveals begin, and TIME_END_INTERVAL_ROLL
        /// between the reveals of consecutive columns.
        /// </summary>
        private float TIME_ROLL = 0.55f;
        private float TIME_INTERVAL_ROLL = 0.15f;
        private float TIME_END_INTERVAL_ROLL = 0.15f;

        /// <summary>
        /// Bet levels, reloaded each time the panel is enabled; every spin, jackpot request and bet
        /// change reads bets[betIdx].
        /// </summary>
        private long[] bets = { };
        private int betIdx;
        private bool isSpinning;
        /// <summary>
        /// True while the panel is enabled; _UpdateJackpot keeps looping only while it holds.
        /// </summary>
        private bool isShow;
        /// <summary>
        /// Handle of the pending 15-second spin timeout, so a new spin or a reply can stop it.
        /// </summary>
        private Coroutine coroutineTimeOut;
        private Coroutine coroutineUpdateJackpot;
        
        protected override Interface.IController CreateController()
        {
            return new MiniPokerController(this);
        }

        protected override void InitGameScriptInAwake()
        {
            base.InitGameScriptInAwake();

            if (Instance == null)
            {
                Instance = this;
            }

            // Each opening replays the grow-in, reloads the bet list and default bet, restarts
            // jackpot polling and clears any spin or auto-spin state left from before.
            inGame.onEnableListener = () =>
            {
                isShow = true;
                inGame.transform.localScale = new Vector3(1.5f, 1.5f, 0f);
                inGame.GetComponent<CanvasGroup>().alpha = 0f;
                inGame.GetComponent<CanvasGroup>().DOFade(1f, 0.3f);
                inGame.transform.DOScale(Vector3.one, 0.3f);

                toast.gameObject.SetActive(false);

                if (ButtonMiniGameScript.DicGameConfig != null &&
                    ButtonMiniGameScript.DicGameConfig.ContainsKey("MINI_POKER"))
                {
                    bets = ButtonMiniGameScript.DicGameConfig["MINI_POKER"].Blinds;
                }
                else
                {
                    // Without a MINI_POKER config entry there is a single bet level of 100.
                    bets = new long[1] { 100 };
                }

                // Default bet index follows cash: above 2,000,000 gives 3, above 500,000 gives 2,
                // above 100,000 gives 1, otherwise 0. For example, cash 600,000 gives 2, and with
                // only two levels the clamp below lowers it to 1.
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
                }
                else
                {
                    betIdx = 0;
                }

                // With an empty bet list this yields -1, which InitBtnBets then resets to 0.
                if (betIdx >= bets.Length)
                {
                    betIdx = bets.Length - 1;
                }

                InitBtnBets();

                // Stopping the previous poller keeps a single jackpot loop running across repeated
                // opens; isShow is already true, so the new loop runs.
                if (coroutineUpdateJackpot != null)
                {
                    StopCoroutine(coroutineUpdateJackpot);
                }

                coroutineUpdateJackpot = StartCoroutine(_UpdateJackpot());

                foreach (var c in columns)
                {
                    c.ResetUI();
                }

                isSpinning = false;
                isAutoSpin = false;
                btnAutoSpin.transform.GetChild(0).gameObject.SetActive(false);

                InteractableAllButtonBets(true);
            };
            inGame.onDisableListener = () =>
            {
                isShow = false;
                toast.gameObject.SetActive(false);
            };

            // This handler is registered in Awake, while the other response handlers are
            // registered in Start.
            RegisterUpdateEvent(Response_ControllerStarted);
            // CLOSE_FEATURE_POPUP resets spin state and hides the panel; DestroyGameScript removes
            // the subscription.
            EventManager.Instance.SubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, OtherUserLogined);
        }

        protected override void DestroyGameScript()
        {
            base.DestroyGameScript();

            Instance = null;
            EventManager.Instance.UnSubscribeTopic(EventManager.CLOSE_FEATURE_POPUP, OtherUserLogined);
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();

            // Keeps the device screen from dimming while this view exists.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            AddButtonListener();
            RegisterUpdateEvent(Response_Spin);
            RegisterUpdateEvent(InitBtnBets);
            RegisterUpdateEvent(ShowToast);
            RegisterUpdateEvent(Response_UpdateJackpotSLT0);
            RegisterUpdateEvent(Response_ChangeBet);
        }

        private void AddButtonListener()
        {
            if (btnSpin)
            {
                btnSpin.onClick.AddListener(BtnSpinClicked);
            }

            if (btnAutoSpin)
            {
                btnAutoSpin.onClick.AddListener(BtnAutoSpinClicked);
            }

            if (btnClose)
            {
                btnClose.onClick.AddListener(BtnCloseClicked);
            }

            if (btnHistory)
            {
                btnHistory.onClick.AddListener(BtnHistoryClicked);
            }

            if (btnVinhDanh)
            {
                btnVinhDanh.onClick.AddListener(BtnVinhDanhClicked);
            }

            if (btnGuide)
            {
                btnGuide.onClick.AddListener(BtnGuideClicked);
            }
        }

        /// <summary>
        /// Locks or unlocks spin, close and every child of btnPays, the hidden template included,
        /// so the bet and the panel cannot change mid-spin.
        /// </summary>
        private void InteractableAllButtonBets(bool interactable)
        {
            btnSpin.interactable = interactable;
            btnClose.interactable = interactable;
            foreach (Transform btnBetTrans in btnPays)
            {
                btnBetTrans.GetComponent<Button>().interactable = interactable;
            }
        }

        public void Show(bool show)
        {
            if (show)
            {
                inGame.gameObject.SetActive(true);
            }
            else
            {
                // Hiding fades out and scales to 1.5 over 0.3 s and deactivates only at the end,
                // which fires onDisableListener and ends jackpot polling at its next check.
                inGame.GetComponent<CanvasGroup>().DOFade(0f, 0.3f);
                inGame.transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 0.3f)
                    .OnComplete(() => { inGame.gameObject.SetActive(false); });
            }
        }

        /// <summary>
        /// Clears spin and auto-spin state before hiding, so the next opening starts idle.
        /// </summary>
        private void OtherUserLogined()
        {
            isSpinning = false;
            isAutoSpin = false;
            btnAutoSpin.transform.Find("Image").gameObject.SetActive(isAutoSpin);
            Show(false);
        }

        private void BtnCloseClicked()
        {
            Show(false);
        }

        private void BtnSpinClicked()
        {
            // Both refusal paths unlock the buttons, and with auto spin on they call
            // BtnAutoSpinClicked, which then only switches auto spin off.
            if (bets.Length == 0)
            {
                toast.Show("Mức cược không hợp lệ, vui lòng thử lại.");
                InteractableAllButtonBets(true);
                isSpinning = false;
                if (isAutoSpin)
                {
                    BtnAutoSpinClicked();
                }

                return;
            }

            // Cash is checked against the chosen bet before isSpinning, so this dialog path also
            // runs while a spin is under way.
            if (AppConfig.ClientConfig.UserInfo.CASH < bets[betIdx])
            {
                DialogExViewScript.Instance.ShowDialog("Số dư không đủ, vui lòng nạp thêm.", () =>
                {
                    if (ChargingBoxInitializer.Instance)
                    {
                        ChargingBoxInitializer.Instance.ShowPopup(true);
                    }
                }, "popup_tittle_thongbao", "popup_ok_dongy", true, DialogExViewScript.depth.nomarl, -1f);
                InteractableAllButtonBets(true);
                isSpinning = false;
                if (isAutoSpin)
                {
                    BtnAutoSpinClicked();
                }

                return;
            }

            if (isSpinning)
            {
                return;
            }

            // isSpinning and the locked buttons stay set until Spined, an error reply or the
            // timeout clears them.
            isSpinning = true;
            InteractableAllButtonBets(false);

            Controller.OnHandleUIEvent("Request_SpinMPK2", bets[betIdx]);
            StartTimeOut();
        }

        private void BtnAutoSpinClicked()
        {
            // A spin is started only when idle and auto spin is being turned on, so a refused spin
            // that turns auto spin off does not spin again. The flag flips after the request goes
            // out, and it is read again only when the result finishes showing.
            if (!isSpinning && !isAutoSpin)
            {
                BtnSpinClicked();
            }

            isAutoSpin = !isAutoSpin;
            btnAutoSpin.transform.Find("Image").gameObject.SetActive(isAutoSpin);
        }

        private void BtnHistoryClicked()
        {
            popupHistory.Show(true);
        }

        private void BtnGuideClicked()
        {
            popupGuide.Show(true);
        }

        private void BtnVinhDanhClicked()
        {
            popupVinhDanh.Show(true);
        }

        #region response

        private void Response_Spin(params object[] param)
        {
            // The timeout is cancelled first, so it cannot unlock the buttons while the reels are
            // still turning.
            StopTimeOut();

            MPK2_Response response = (MPK2_Response)param[0];

            if (response.ErrorCode != 0)
            {
                toast.Show(response.ErrorMsg);
                InteractableAllButtonBets(true);
                isSpinning = false;
                if (isAutoSpin)
                {
                    BtnAutoSpinClicked();
                }

                return;
            }

            // Shows the stake as a minus text and starts the reel animation; win handling waits
            // for Spined.
            spinTextEffect.Show(bets[betIdx]);
            StartCoroutine(_StartAnimateSpin(response));

            // The stake is taken from the local balance and pushed to the home display and
            // listeners at once (cash 1,000 with bet 100 shows 900). The balance is then set to
            // the server's CurrentCash, which Spined writes again and displays after the win
            // effect.
            if (AppConfig.ClientConfig.UserInfo.CASH >= bets[betIdx])
            {
                AppConfig.ClientConfig.UserInfo.CASH -= bets[betIdx];
                if (AppConfig.ClientConfig.UserInfo.CASH < 0)
                {
                    AppConfig.ClientConfig.UserInfo.CASH = 0;
                }

                if (HomeScript.Instance)
                {
                    HomeScript.Instance.UpdateUserMoney(AppConfig.ClientConfig.UserInfo.CASH);
                }

                BroadcastReceiver.Instance.BroadcastMessage(MessageCode.APP, MessageType.CashChanged, null);
            }

            AppConfig.ClientConfig.UserInfo.CASH = response.CurrentCash;
        }

        private void Response_ChangeBet(params object[] param)
        {
            // After a bet change, asks for the jackpot of the newly selected level.
            Controller?.OnHandleUIEvent("Request_UpdateJackpotSLT0", bets[betIdx]);
        }

        private void Response_UpdateJackpotSLT0(params object[] param)
        {
            SLT0_Response response = (SLT0_Response)param[0];
            long target = response.Jackpot;
            // Tweens from the number currently shown to the new jackpot over 0.3 s, and the
            // completion writes the exact target.
            long jackpotCurrent = Utils.StringToLong(textJackpot.text);

            DOTween.To(() => jackpotCurrent, x => jackpotCurrent = x, target, 0.3f)
                .OnUpdate(() => { textJackpot.text = Utils.formatNumber(jackpotCurrent); })
                .OnComplete(() => { textJackpot.text = Utils.formatNumber(target); });

            // The event image shows whenever the reply carries a non-empty IconEvent.
            imgEventX4.gameObject.SetActive(!string.IsNullOrEmpty(response.IconEvent));
        }

        private void Response_ControllerStarted(params object[] param)
        {
            if (coroutineUpdateJackpot != null)
            {
                StopCoroutine(coroutineUpdateJackpot);
            }

            coroutineUpdateJackpot = StartCoroutine(_UpdateJackpot());
        }

        #endregion

        private void InitBtnBets(params object[] param)
        {
            // Child 0 is a hidden template: it is deactivated, every other active child is
            // destroyed, and one copy is made per bet level. Destroy takes effect at the end of
            // the frame, so by the time a button is clicked, bet level i sits at child i + 1.
            GameObject gObjBetDefault = btnPays.GetChild(0).gameObject;
            gObjBetDefault.SetActive(false);

            for (int i = 0; i < btnPays.childCount; i++)
            {
                if (btnPays.GetChild(i).gameObject.activeSelf)
                {
                    Destroy(btnPays.GetChild(i).gameObject);
                }
            }

            // Keeps betIdx usable as an index after the bet list changes, falling back to the
            // first level.
            if (betIdx >= bets.Length || betIdx < 0)
            {
                betIdx = 0;
            }

            for (int i = 0; i < bets.Length; i++)
            {
                // _i copies the loop index so each listener keeps its own level.
                int _i = i;

                GameObject gObjBet = Instantiate(gObjBetDefault, btnPays);
                gObjBet.SetActive(true);

                gObjBet.transform.Find("Text").GetComponent<Text>().text = Utils.abbreviateNumber(bets[i], 2);

                gObjBet.GetComponent<Image>().sprite = i == betIdx ? sprBtnPaySelected : sprBtnPayNormal;

                gObjBet.GetComponent<Button>().onClick.AddListener(() =>
                {
                    if (_i != betIdx)
                    {
                        for (int a = 0; a < btnPays.childCount; a++)
                        {
                            // (a - 1) == _i skips over the template at child 0; clicking the third
                            // level (_i = 2) marks child 3 and clears all others.
                            btnPays.GetChild(a).GetComponent<Image>().sprite = (a - 1) == _i
                                ? sprBtnPaySelected
                                : sprBtnPayNormal;
                        }

                        betIdx = _i;

                        // The controller is told the new index, and Response_ChangeBet then asks
                        // for that level's jackpot.
                        Controller.OnHandleUIEvent("Request_ChangeBet", _i);
                    }
                });
            }
        }

        private void ShowToast(params object[] param)
        {
            string message = (string)param[0];
            toast.Show(message);
        }

        private IEnumerator _UpdateJackpot()
        {
            while (isShow)
            {
                // Skips a round while the controller or bet list is missing, but keeps waiting and
                // retrying.
                if (Controller != null && bets != null && bets.Length > 0)
                {
                    Controller.OnHandleUIEvent("Request_UpdateJackpotSLT0", bets[betIdx]);
                }

                // Real-time waits keep polling at three seconds regardless of Time.timeScale.
                yield return new WaitForSecondsRealtime(3);
            }

            yield return null;
        }

        private IEnumerator _StartAnimateSpin(MPK2_Response response)
        {
            // Columns start TIME_INTERVAL_ROLL apart, and each gets its card sprite right after
            // its own wait. Card i of the reply goes to column i, so Cards needs at least as many
            // entries as there are columns.
            for (int i = 0; i < columns.Count; i++)
            {
                columns[i].Spin();
                yield return new WaitForSecondsRealtime(TIME_INTERVAL_ROLL);
                columns[i].SetResult(sprCards[CardToPos(response.Cards[i])]);
            }

            yield return new WaitForSecondsRealtime(TIME_ROLL);

            // Each column reports its sibling index when its reveal ends, and only the report
            // equal to columns.Count - 1 calls Spined, so the sibling order must match the list
            // order. Assigning the handler, not adding it, stops earlier spins' handlers from
            // piling up.
            for (int i = 0; i < columns.Count; i++)
            {
                columns[i].onColumnShowedResult = idx =>
                {
                    if (idx == columns.Count - 1)
                    {
                        Spined(response);
                    }
                };
                columns[i].ShowResult();
                yield return new WaitForSecondsRealtime(TIME_END_INTERVAL_ROLL);
            }

            yield return null;
        }

        private void Spined(MPK2_Response response)
        {
            // The server balance is stored before the effect, and the display refresh in the
            // callbacks reads it.
            AppConfig.ClientConfig.UserInfo.CASH = response.CurrentCash;
            isSpinning = false;
            MiniPokerWinEffect.RankDefine rank = (MiniPokerWinEffect.RankDefine)response.Rank;

            // The jackpot path unlocks the buttons but never schedules another spin, even with
            // auto spin on.
            if (rank == MiniPokerWinEffect.RankDefine.HIGHT_ROYAL_FLUSH)
            {
                effectJackpot.Show(response.WinCash, () =>
                {
                    if (HomeScript.Instance)
                    {
                        HomeScript.Instance.UpdateUserMoney();
                    }

                    BroadcastReceiver.Instance.BroadcastMessage(MessageCode.APP, MessageType.CashChanged, null);
                    InteractableAllButtonBets(true);
                });
            }
            else
            {
                winEffect.Show(rank, response.WinCash, () =>
                {
                    if (HomeScript.Instance)
                    {
                        HomeScript.Instance.UpdateUserMoney();
                    }

                    BroadcastReceiver.Instance.BroadcastMessage(MessageCode.APP, MessageType.CashChanged, null);

                    // Under auto spin the buttons stay locked, and BtnSpinClicked runs again after
                    // 1.5 s, rechecking bets and cash.
                    if (isAutoSpin)
                    {
                        Utils.delayTime(this, 1.5f, BtnSpinClicked);
                    }
                    else
                    {
                        InteractableAllButtonBets(true);
                    }
                });
            }
        }

        /// <summary>
        /// Reads the last digit of card as a group and the digits before it as a value, and returns
        /// an index into sprCards made of 13 slots per group.
        /// </summary>
        public int CardToPos(int card)
        {
            string s = card.ToString();
            int index_type = int.Parse(s.Substring(s.Length - 1, 1));
            // Digits 0 to 3 are remapped to groups 4, 2, 3 and 1; any other digit passes through
            // unchanged.
            switch (index_type)
            {
                case 0:
                    index_type = 4;
                    break;
                case 1:
                    index_type = 2;
                    break;
                case 2:
                    index_type = 3;
                    break;
                case 3:
                    index_type = 1;
                    break;
            }

            int cardValue = int.Parse(s.Substring(0, s.Length - 1));
            // A value of 14 is placed in the first slot of its group.
            if (cardValue == 14)
            {
                cardValue = 1;
            }

            // For example, 143 gives group 1 and value 1, so index 0; 102 gives group 3 and value
            // 10, so 2 * 13 + 9 = 35.
            return ((index_type - 1) * 13 + (cardValue - 1));
        }

        private void StartTimeOut()
        {
            if (coroutineTimeOut != null)
            {
                StopCoroutine(coroutineTimeOut);
            }

            // Stops any earlier timeout, so only the latest spin's 15 seconds count.
            coroutineTimeOut = StartCoroutine(_StartTimeOut());
        }

        private void StopTimeOut()
        {
            if (coroutineTimeOut != null)
            {
                StopCoroutine(coroutineTimeOut);
            }
        }

        /// <summary>
        /// If no reply arrives within 15 real seconds, spinning is cleared and the buttons are
        /// unlocked; isAutoSpin is left as it is.
        /// </summary>
        private IEnumerator _StartTimeOut()
        {
            yield return new WaitForSecondsRealtime(15f);
            isSpinning = false;

            InteractableAllButtonBets(true);
        }
    }
}
