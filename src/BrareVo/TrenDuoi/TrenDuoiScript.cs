/*
 * Drives the high/low dice screen by polling the server for round state every three seconds and
 * reacting to server pushes. Response_MBS1 refreshes the pools, player counts and session, and
 * tells place which phase to show when the game state changes. The result animation, or the bowl
 * when reveal mode is on, decides when the history strip and the win effect appear. Stakes are
 * built up client-side in the side amount texts, then sent as Request_MBS2 with all bet buttons
 * locked until Response_MBS2 unlocks them. Cash text changes are tweened through UpdateCashText,
 * which keeps one tween per Text.
 */
using DG.Tweening;
using CoreBase;
using BrareVo.Home.ChargingBox;
using BrareVo.Home.View;
using Interface;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.TrenDuoi
{
    public class TrenDuoiScript : ViewScript
    {
        /// <summary>
        /// Server game-state codes this screen branches on; Response_MBS1 also treats code 1
        /// specially when choosing tween durations.
        /// </summary>
        public enum EGameState { 
            BETTING = 0,
            REFUND = 2,
        };

        [SerializeField] private TrenDuoiInGame inGame;

        [Header("Button")]
        [SerializeField] private Button btnClose;
        [SerializeField] private Button btnGuide;
        [SerializeField] private Button btnVinhDanh;
        [SerializeField] private Button btnHistory;
        [SerializeField] private Button btnChat;
        [SerializeField] private Button btnBetUp;
        [SerializeField] private Button btnBetDown;
        [SerializeField] private Button btnNan;
        [SerializeField] private Button btnSoiCau;

        [Header("Text")]
        [SerializeField] private Text textSession;
        [SerializeField] private Text textTotalCoinUp;
        [SerializeField] private Text textTotalCoinDown;
        [SerializeField] private Text textUserCoinUp;
        [SerializeField] private Text textUserCoinDown;
        [SerializeField] private Text textUserCoinBetedUp;
        [SerializeField] private Text textUserCoinBetedDown;
        [SerializeField] private Text textUserNumberUp;
        [SerializeField] private Text textUserNumberDown;
        [SerializeField] private Text textWinCashEffect;

        [Header("Image")]
        [SerializeField] private Image imgUp;
        [SerializeField] private Image imgDown;
        [SerializeField] private Image imgWinCashEffect;

        [Header("Layout bet")]
        [SerializeField] private Transform tfLayoutBet;
        [SerializeField] private Transform tfLayoutButtonBet;
        [SerializeField] private Button btnCancel;
        [SerializeField] private Button btnAgree;
        [SerializeField] private Button btnAllIn;

        [Header("")]
        [SerializeField] private TrenDuoiPlace place;
        [SerializeField] private TrenDuoiBowl bowl;
        [SerializeField] private TrenDuoiToast toast;
        [SerializeField] private Transform tfLayoutHistories;

        [Header("Popups")]
        [SerializeField] private TrenDuoiChatScript popupChat;
        [SerializeField] private TrenDuoiPopupHistoryViewScript popupHistory;
        [SerializeField] private TrenDuoiPopupGuideViewScript popupGuide;
        [SerializeField] private TrenDuoiPopupVinhDanhViewScript popupVinhDanh;
        [SerializeField] private TrenDuoiPopupSoiCauViewScript popupSoiCau;

        [Header("Sprites")]
        [SerializeField] private Sprite sprBtnNanNormal;
        [SerializeField] private Sprite sprBtnNanActived;

        [Header("ButtonMiniGame")]
        [SerializeField] private TrenDuoiInMiniButton inMiniButton;

        /// <summary>
        /// Chip values; Init builds one chip button per entry, in this order.
        /// </summary>
        private List<int> bets = new List<int> { 100, 500, 1000, 5000, 10000, 100000, 500000, 1000000, 2000000 };
        /// <summary>
        /// Histories from the last state change, drawn later when the result animation ends, the
        /// bowl opens or a new turn's countdown ends.
        /// </summary>
        private byte[] curHistories;
        /// <summary>
        /// Selected side: -1 none, 0 up (sent as bet type 1), 1 down (sent as bet type 0).
        /// </summary>
        private int bettingButton = -1;
        /// <summary>
        /// True until the first state change after the screen is shown, so that response sets the
        /// view directly instead of animating a result.
        /// </summary>
        private bool firstUpdate = true;
        private int curState = -1;
        /// <summary>
        /// Held while the screen is shown so the win effect can wait for the result reveal; set
        /// back to null once it is used.
        /// </summary>
        private GameProtocol.MBS.MBS0_Push lastPush;
        private bool isShow;
        private Coroutine coroutineRefresh;

        public static TrenDuoiScript Instance;
        private bool isNan;

        protected override IController CreateController()
        {
            return new TrenDuoiController(this);
        }

        protected override void InitGameScriptInAwake()
        {
            base.InitGameScriptInAwake();
            // The first instance wins; DestroyGameScript clears it so a later screen can take
            // over.
            if (Instance == null)
            {
                Instance = this;
            }

            // Each place phase end asks for fresh state at once instead of waiting up to three
            // seconds for the next poll.
            this.place.onTimeLeftShowResultEnded = () =>
            {
                if (Controller != null)
                {
                    Controller.OnHandleUIEvent("Request_MBS1");
                }
            };
            this.place.onAnimShowResultEnded = () =>
            {
                if (Controller != null)
                {
                    Controller.OnHandleUIEvent("Request_MBS1");
                }

                // With reveal mode on, histories and the win effect wait for the bowl open
                // listener below instead.
                if (!IsNanEnable())
                {
                    UpdateHistories(curHistories);
                }

                if (!IsNanEnable() && lastPush != null)
                {
                    if (lastPush.WinCash > 0)
                    {
                        // Example: a WinCash of 25000 shows "+" followed by 25000 as formatted by
                        // Utils.formatNumber, until the effect's animation ends and hides it.
                        textWinCashEffect.text = "+" + Utils.formatNumber(lastPush.WinCash);
                        imgWinCashEffect.gameObject.SetActive(true);
                        imgWinCashEffect.GetComponent<TrenDuoiAnimateListener>().onEnded = () =>
                        {
                            imgWinCashEffect.gameObject.SetActive(false);
                        };

                        if (HomeScript.Instance)
                        {
                            HomeScript.Instance.UpdateUserMoney(-1);
                        }
                        Broadcast.BroadcastReceiver.Instance.BroadcastMessage(Broadcast.MessageCode.APP, Broadcast.MessageType.CashChanged);
                    }
                    lastPush = null;
                }
            };
            this.place.onTimeLeftNewTurnEnded = () =>
            {
                if (Controller != null)
                {
                    Controller.OnHandleUIEvent("Request_MBS1");
                }
                UpdateHistories(curHistories);
            };

            // Reveal-mode counterpart of onAnimShowResultEnded: the history strip and any pending
            // win are shown only when the player opens the bowl.
            this.bowl.AddOpenBowlListener(this, () =>
            {
                UpdateHistories(curHistories);
                if (lastPush != null)
                {
                    if (lastPush.WinCash > 0)
                    {
                        textWinCashEffect.text = "+" + Utils.formatNumber(lastPush.WinCash);
                        imgWinCashEffect.gameObject.SetActive(true);

                        imgWinCashEffect.GetComponent<TrenDuoiAnimateListener>().onEnded = () =>
                        {
                            imgWinCashEffect.gameObject.SetActive(false);
                        };

                        if (HomeScript.Instance)
                        {
                            HomeScript.Instance.UpdateUserMoney(-1L);
                        }
                        Broadcast.BroadcastReceiver.Instance.BroadcastMessage(Broadcast.MessageCode.APP, Broadcast.MessageType.CashChanged);
                    }
                    lastPush = null;
                }
            });
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();

            // Keeps the device awake for the whole game, since rounds run on a countdown.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            Init();
            AddButtonListener();

            // Responses and pushes reach the handlers below through these registrations; the
            // controller issues the requests by event name.
            this.RegisterUpdateEvent(Response_MBS1);
            this.RegisterUpdateEvent(Response_MBS2);
            this.RegisterUpdateEvent(Push_MBS0);

            if (Base.Utils.EventManager.Instance != null)
            {
                Base.Utils.EventManager.Instance.SubscribeTopic(Base.Utils.EventManager.CLOSE_FEATURE_POPUP, OtherUserLogined);
            }
        }

        protected override void DestroyGameScript()
        {
            base.DestroyGameScript();
            if (Base.Utils.EventManager.Instance != null)
            {
                Base.Utils.EventManager.Instance.UnSubscribeTopic(Base.Utils.EventManager.CLOSE_FEATURE_POPUP, OtherUserLogined);
            }

            Instance = null;
        }

        private void Init()
        {
            // The layout's first child is a hidden template; every chip button is a copy of it.
            var btnClone = tfLayoutButtonBet.GetChild(0).gameObject;
            btnClone.SetActive(false);

            for (int i = 0; i < bets.Count; i++)
            {
                // The for-loop variable is shared by all the closures, so without this copy every
                // button would read bets[bets.Count] when clicked and go out of range.
                int _i = i;
                var obj = Instantiate(btnClone, tfLayoutButtonBet);
                obj.gameObject.SetActive(true);
                obj.transform.localScale = Vector3.one;
                obj.transform.Find("Text").GetComponent<Text>().text = Utils.abbreviateNumber(bets[i], 2);
                obj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    BtnBetClicked(bets[_i]);
                });
            }

            // The handle is kept in coroutineRefresh.
            coroutineRefresh = StartCoroutine(Refresh_Request_MBS1());

            // Each reopening resets the round state so the next Response_MBS1 counts as the first
            // update, and bet buttons stay locked until that response unlocks them.
            inGame.onEnableListener = () => 
            {
                isShow = true;
                // Pop-in effect: the panel starts at 1.5 scale and transparent, then shrinks to 1
                // and fades in over 0.3 s.
                inGame.transform.localScale = new Vector3(1.5f, 1.5f, 0f);
                inGame.GetComponent<CanvasGroup>().alpha = 0;
                inGame.GetComponent<CanvasGroup>().DOFade(1, 0.3f);
                inGame.transform.DOScale(Vector3.one, 0.3f);
                firstUpdate = true;
                curState = -1;
                lastPush = null;
                imgWinCashEffect.gameObject.SetActive(false);
                bowl.Hidden();
                if (Controller != null)
                {
                    Controller.OnHandleUIEvent("Request_MBS1");
                }

                ResetView();
                inMiniButton.gameObject.SetActive(false);
            };
            // Runs when the close tween finishes; money is refreshed because pushes that arrive
            // while hidden skip the win effect.
            inGame.onDisableListener = () => 
            {
                if (HomeScript.Instance)
                {
                    HomeScript.Instance.UpdateUserMoney(-1L);
                }
                Broadcast.BroadcastReceiver.Instance.BroadcastMessage(Broadcast.MessageCode.APP, Broadcast.MessageType.CashChanged);
                isShow = false;
                inMiniButton.gameObject.SetActive(true);
            };
        }

        public void Show(bool show)
        {
            if (show)
            {
                inGame.gameObject.SetActive(true);
            }
            else
            {
                // Fades and grows out over 0.3 s, and deactivates only on complete, which then
                // fires onDisableListener.
                inGame.transform.GetComponent<CanvasGroup>().DOFade(0, 0.3f);
                inGame.transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 0.3f).OnComplete(() =>
                {
                    inGame.gameObject.SetActive(false);
                });
            }
        }

        public bool IsNanEnable()
        {
            return isNan;
        }

        private void OtherUserLogined()
        {
            Show(false);
        }

        /// <summary>
        /// Polls state every 3 s of real time, so the poll keeps its pace even when Time.timeScale
        /// changes; it runs until the component is destroyed or the coroutine is stopped.
        /// </summary>
        private IEnumerator Refresh_Request_MBS1()
        {
            while (true)
            {
                if (Controller != null)
                {
                    Controller.OnHandleUIEvent("Request_MBS1");
                }
                yield return new WaitForSecondsRealtime(3);
            }
        }

        /// <summary>
        /// One running count-up tween per Text, so a new value can kill the old tween before
        /// starting its own.
        /// </summary>
        private Dictionary<Text, DG.Tweening.Tweener> dicManagerLongTo = new Dictionary<Text, DG.Tweening.Tweener>();

        private void Response_MBS1(params object[] param)
        {
            var value = (GameProtocol.MBS.MBS1_Response)param[0];

            UpdateCashText(textUserCoinBetedUp, value.BigBet, 0.3f);
            UpdateCashText(textUserCoinBetedDown, value.SmallBet, 0.3f);
            // A 3 s tween matches the poll interval so the pool appears to count up smoothly
            // between polls, while state 1 or a state change snaps in 0.3 s.
            UpdateCashText(textTotalCoinUp, value.BigMoney, value.GameState == 1 || value.GameState != curState ? 0.3f : 3);
            UpdateCashText(textTotalCoinDown, value.SmallMoney, value.GameState == 1 || value.GameState != curState ? 0.3f : 3);
            textUserNumberUp.text = Utils.formatNumber(value.BigCount);
            textUserNumberDown.text = Utils.formatNumber(value.SmallCount);
            textSession.text = "#" + value.GameSession;
            // Place animations are driven only on a state change, not on every poll.
            if (value.GameState != curState)
            {
                curState = value.GameState;

                if (firstUpdate)
                {
                    if (isShow)
                    {
                        // On the first update there is no result to animate: a round still betting
                        // starts NEW_TURN and any other state shows BET_ENDED directly. The win
                        // side is the dice total, 11 or more for up, so 4+5+2=11 is UP and
                        // 3+3+4=10 is DOWN.
                        place.UpdatePlace(new TrenDuoiPlace.Data()
                        {
                            status = value.GameState == (int)EGameState.BETTING ? TrenDuoiPlace.Data_Status.NEW_TURN : TrenDuoiPlace.Data_Status.BET_ENDED,
                            dices = value.Dices,
                            time = value.RemainTime,
                            win = value.Dices[0] + value.Dices[1] + value.Dices[2] >= 11 ? TrenDuoiPlace.Data_Win.UP : TrenDuoiPlace.Data_Win.DOWN
                        });
                    }
                    UpdateHistories(value.Histories);
                    // Undoes the lock set by ResetView when the screen was opened.
                    InteractableAllButtonBets(true);
                }
                else
                {
                    if (isShow)
                    {
                        // Later changes either start a new turn or play the result animation, and
                        // the history strip waits for that animation or the bowl.
                        place.UpdatePlace(new TrenDuoiPlace.Data()
                        {
                            status = value.GameState == (int)EGameState.BETTING ? TrenDuoiPlace.Data_Status.NEW_TURN : TrenDuoiPlace.Data_Status.ANIM_SHOW_RESULT,
                            dices = value.Dices,
                            time = value.RemainTime,
                            win = value.Dices[0] + value.Dices[1] + value.Dices[2] >= 11 ? TrenDuoiPlace.Data_Win.UP : TrenDuoiPlace.Data_Win.DOWN
                        });
                    }
                }

                curHistories = value.Histories;
                firstUpdate = false;
            }

            curState = value.GameState;

            // During a refund no stake can be placed: both sides are disabled and unlit, the
            // pending amounts are blanked and the bet panel is closed.
            if (curState == (int)EGameState.REFUND)
            {
                btnBetUp.interactable = false;
                btnBetDown.interactable = false;
                btnBetUp.transform.Find("Light").gameObject.SetActive(false);
                btnBetDown.transform.Find("Light").gameObject.SetActive(false);
                textUserCoinUp.text = string.Empty;
                textUserCoinDown.text = string.Empty;
                tfLayoutBet.gameObject.SetActive(false);
            }
            else
            {
                if (bettingButton >= 0)
                {
                    // A stake awaiting its reply keeps the sides locked with btnAgree, so the reply
                    // is added to the side it was sent for.
                    btnBetUp.interactable = btnAgree.interactable;
                    btnBetDown.interactable = btnAgree.interactable;
                    btnBetUp.transform.Find("Light").gameObject.SetActive(bettingButton == 0);
                    btnBetDown.transform.Find("Light").gameObject.SetActive(bettingButton == 1);

                    if (textUserCoinUp.text == string.Empty)
                    {
                        textUserCoinUp.text = "0";
                    }
                    if(textUserCoinDown.text == string.Empty)
                    {
                        textUserCoinDown.text = "0";
                    }
                    tfLayoutBet.gameObject.SetActive(true);
                }
                else
                {
                    // With no side selected, pending amounts are cleared on every poll.
                    btnBetUp.interactable = true;
                    btnBetDown.interactable = true;
                    textUserCoinUp.text = "0";
                    textUserCoinDown.text = "0";
                }
            }

            // The mini button gets the same state, remaining time and up/down result so it can
            // show the round while the full screen is hidden.
            inMiniButton.UpdateState(this, isShow, value.GameState, value.RemainTime, value.Dices[0] + value.Dices[1] + value.Dices[2] >= 11);
        }

        private void UpdateHistories(byte[] histories)
        {
            if(histories == null)
            {
                return;
            }

            // The first four children are templates: normal and highlighted variants for each
            // outcome. They stay hidden and are copied below.
            var btnClone_white = tfLayoutHistories.GetChild(0).gameObject;
            btnClone_white.SetActive(false);
            var btnClone_green = tfLayoutHistories.GetChild(1).gameObject;
            btnClone_green.SetActive(false);
            var btnClone_white_15 = tfLayoutHistories.GetChild(2).gameObject;
            btnClone_white_15.SetActive(false);
            var btnClone_green_15 = tfLayoutHistories.GetChild(3).gameObject;
            btnClone_green_15.SetActive(false);

            // Only active children are earlier copies, so this clears the last strip. Destroy is
            // deferred to the end of the frame, so childCount stays stable during the loop.
            for (int i = 0; i < tfLayoutHistories.childCount; i++)
            {
                var obj = tfLayoutHistories.GetChild(i).gameObject;
                if (obj.activeSelf)
                {
                    Destroy(obj);
                }
            }
            int count = histories.Length;
            // At most 15 results are shown; with 20 entries only indices 14 down to 0 are drawn.
            if(count > 15)
            {
                count = 15;
            }
            // Built from the end so entry 0 is added last, which puts it at the end of the layout
            // with the highlighted variant. A value of 1 uses the white template; any other value
            // uses green.
            for (int i = count - 1; i >= 0; i--)
            {
                if (i == 0)
                {
                    var obj = Instantiate(histories[i] == 1 ? btnClone_white_15 : btnClone_green_15, tfLayoutHistories);
                    obj.SetActive(true);
                }
                else
                {
                    var obj = Instantiate(histories[i] == 1 ? btnClone_white : btnClone_green, tfLayoutHistories);
                    obj.SetActive(true);
                }
            }
        }

        private void Push_MBS0(params object[] param)
        {
            // The balance from the push is taken at once; the win effect is kept for the reveal
            // only while the screen is shown.
            lastPush = (GameProtocol.MBS.MBS0_Push)param[0];
            AppConfig.ClientConfig.UserInfo.CASH = lastPush.CurrentCash;
            // While hidden no reveal will consume the push, so money is refreshed now and the push
            // is dropped.
            if (!isShow)
            {
                if (HomeScript.Instance)
                {
                    HomeScript.Instance.UpdateUserMoney(-1L);
                }
                Broadcast.BroadcastReceiver.Instance.BroadcastMessage(Broadcast.MessageCode.APP, Broadcast.MessageType.CashChanged);
                lastPush = null;
            }
        }

        private void AddButtonListener()
        {
            // Each button is optional in the scene, so missing references are skipped rather than
            // failing.
            if (btnClose)
            {
                btnClose.onClick.AddListener(BtnCloseClicked);
            }
            if (btnGuide)
            {
                btnGuide.onClick.AddListener(BtnGuideClicked);
            }
            if (btnVinhDanh)
            {
                btnVinhDanh.onClick.AddListener(BtnVinhDanhClicked);
            }
            if (btnHistory)
            {
                btnHistory.onClick.AddListener(BtnHistoryClicked);
            }
            if (btnChat)
            {
                btnChat.onClick.AddListener(BtnChatClicked);
            }

            if (btnBetUp)
            {
                btnBetUp.onClick.AddListener(BtnBetUpClicked);
            }
            if (btnBetDown)
            {
                btnBetDown.onClick.AddListener(BtnBetDownClicked);
            }
            if (btnCancel)
            {
                btnCancel.onClick.AddListener(BtnCancelClicked);
            }
            if (btnAgree)
            {
                btnAgree.onClick.AddListener(BtnAgreeClicked);
            }
            if (btnAllIn)
            {
                btnAllIn.onClick.AddListener(BtnAllInClicked);
            }
            if (btnNan)
            {
                btnNan.onClick.AddListener(BtnNanClicked);
            }
            if (btnSoiCau)
            {
                btnSoiCau.onClick.AddListener(BtnSoiCauClicked);
            }
        }

        private void ResetView()
        {
            toast.gameObject.SetActive(false);
            // Bet buttons stay locked until the first Response_MBS1 after opening unlocks them.
            InteractableAllButtonBets(false);
        }

        private void InteractableAllButtonBets(bool interactable)
        {
            btnAllIn.interactable = interactable;
            btnAgree.interactable = interactable;
            btnCancel.interactable = interactable;
            btnBetUp.interactable = interactable;
            btnBetDown.interactable = interactable;
            // Includes the hidden chip template, which is a child of the same layout.
            foreach (Transform item in tfLayoutButtonBet)
            {
                item.GetComponent<Button>().interactable = interactable;
            }
        }

        private void BtnCloseClicked()
        {
            Show(false);
        }

        private void BtnGuideClicked()
        {
            popupGuide.Show(true);
        }

        private void BtnVinhDanhClicked()
        {
            popupVinhDanh.Show(true);
        }

        private void BtnHistoryClicked()
        {
            popupHistory.Show(true);
        }

        private void BtnChatClicked()
        {
            popupChat.Show(!popupChat.gameObject.activeSelf);
        }

        /// <summary>
        /// Choosing a side zeroes the other side's amount, so only one side ever holds a pending
        /// stake.
        /// </summary>
        private void BtnBetUpClicked()
        {
            btnBetUp.transform.Find("Light").gameObject.SetActive(true);
            btnBetDown.transform.Find("Light").gameObject.SetActive(false);
            bettingButton = 0;
            textUserCoinDown.text = "0";
            tfLayoutBet.gameObject.SetActive(true);
        }

        private void BtnBetDownClicked()
        {
            btnBetUp.transform.Find("Light").gameObject.SetActive(false);
            btnBetDown.transform.Find("Light").gameObject.SetActive(true);
            bettingButton = 1;
            textUserCoinUp.text = "0";
            tfLayoutBet.gameObject.SetActive(true);
        }

        /// <summary>
        /// Adds a chip to the selected side's pending text: commas are stripped before parsing, so
        /// "1,500" plus a 500 chip gives 2000 before formatting. With no side selected the click
        /// does nothing.
        /// </summary>
        private void BtnBetClicked(long coin)
        {
            if (bettingButton == 0)
            {
                long current = (long)Convert.ToDouble(textUserCoinUp.text.Replace(",", string.Empty).Trim());
                current += coin;
                textUserCoinUp.text = Utils.formatNumber(current);
            }
            else if (bettingButton == 1)
            {
                long current = (long)Convert.ToDouble(textUserCoinDown.text.Replace(",", string.Empty).Trim());
                current += coin;
                textUserCoinDown.text = Utils.formatNumber(current);
            }
        }

        private void BtnAgreeClicked()
        {
            // Checks run in order: a side must be chosen, then the amount must be positive, then
            // the stored balance must cover it.
            if (bettingButton < 0)
            {
                toast.Show("Vui lòng chọn một cửa.");
                return;
            }

            long coin = 0;
            byte betType = 0;
            if (bettingButton == 0)
            {
                coin = (long)Convert.ToDouble(textUserCoinUp.text.Replace(",", string.Empty).Trim());
                betType = 1;
            }
            else if (bettingButton == 1)
            {
                coin = (long)Convert.ToDouble(textUserCoinDown.text.Replace(",", string.Empty).Trim());
                betType = 0;
            }

            if (coin <= 0)
            {
                toast.Show("Bạn cần chọn mức cược.");
                return;
            }

            if (AppConfig.ClientConfig.UserInfo.CASH < coin)
            {
                // An insufficient balance offers the charging popup instead of sending the stake.
                View.DialogEx.DialogExViewScript.Instance.ShowDialog("Số dư không đủ, vui lòng nạp thêm.", () =>
                {
                    if (ChargingBoxInitializer.Instance)
                    {
                        ChargingBoxInitializer.Instance.ShowPopup(true);
                    }
                }, "popup_tittle_thongbao", "popup_ok_dongy", true, View.DialogEx.DialogExViewScript.depth.nomarl, -1f);
            }
            else
            {
                // Locked so no second stake can be sent before Response_MBS2 re-enables the
                // buttons.
                InteractableAllButtonBets(false);
                Controller.OnHandleUIEvent("Request_MBS2", new object[] { betType, coin });
            }
        }

        private void BtnNanClicked()
        {
            // Reveal mode: when on, the result history and win effect wait for the bowl to be
            // opened instead of showing after the result animation.
            isNan = !isNan;
            btnNan.GetComponent<Image>().sprite = isNan ? sprBtnNanActived : sprBtnNanNormal;
        }

        private void BtnSoiCauClicked()
        {
            popupSoiCau.Show(true);
        }
        /// <summary>
        /// On success the staked amount is added at once to the player's side total and the pool,
        /// before the next poll corrects them from the server.
        /// </summary>
        private void Response_MBS2(params object[] param)
        {
            var value = (GameProtocol.MBS.MBS2_Response)param[0];

            if (value.ErrorCode == 0)
            {
                if (bettingButton == 0)
                {
                    var tempNow = Utils.StringToLong(textTotalCoinUp.text);
                    var tempBefor = Utils.StringToLong(textUserCoinBetedUp.text);
                    var tempBeting = Utils.StringToLong(textUserCoinUp.text);
                    // UpdateCashText shows amounts of one million or more in thousands with a K
                    // suffix, so the parsed value is scaled back by 1000 before adding.
                    if (textUserCoinBetedUp.text.Contains("K"))
                    {
                        tempBefor *= 1000;
                    }
                    UpdateCashText(textUserCoinBetedUp, tempBefor + tempBeting, 0.3f);

                    if (textTotalCoinUp.text.Contains("K"))
                    {
                        tempNow *= 1000;
                    }
                    UpdateCashText(textTotalCoinUp, tempNow + tempBeting, 0.3f);
                }
                else if (bettingButton == 1)
                {
                    var tempNow = Utils.StringToLong(textTotalCoinDown.text);
                    var tempBefor = Utils.StringToLong(textUserCoinBetedDown.text);
                    var tempBeting = Utils.StringToLong(textUserCoinDown.text);
                    if (textUserCoinBetedDown.text.Contains("K"))
                    {
                        tempBefor *= 1000;
                    }
                    UpdateCashText(textUserCoinBetedDown, tempBefor + tempBeting, 0.3f);

                    if (textTotalCoinDown.text.Contains("K"))
                    {
                        tempNow *= 1000;
                    }
                    UpdateCashText(textTotalCoinDown, tempNow + tempBeting, 0.3f);
                }

                AppConfig.ClientConfig.UserInfo.CASH = value.CurrentCash;
            }
            else
            {
                toast.Show(value.ErrorMsg);
            }
            // Pending amounts are cleared and buttons unlocked whether the stake was accepted or
            // refused.
            textUserCoinUp.text = "0";
            textUserCoinDown.text = "0";
            InteractableAllButtonBets(true);
            if (HomeScript.Instance)
            {
                HomeScript.Instance.UpdateUserMoney(-1);
            }
            Broadcast.BroadcastReceiver.Instance.BroadcastMessage(Broadcast.MessageCode.APP, Broadcast.MessageType.CashChanged);
        }

        private void BtnCancelClicked()
        {
            bettingButton = -1;
            textUserCoinUp.text = "0";
            textUserCoinDown.text = "0";
            btnBetUp.transform.Find("Light").gameObject.SetActive(false);
            btnBetDown.transform.Find("Light").gameObject.SetActive(false);
            tfLayoutBet.gameObject.SetActive(false);
        }

        private void BtnAllInClicked()
        {
            // Fills the selected side with the whole stored balance; with no side selected nothing
            // changes.
            if (bettingButton == 0)
            {
                textUserCoinUp.text = Utils.formatNumber(AppConfig.ClientConfig.UserInfo.CASH);
            }
            else if (bettingButton == 1)
            {
                textUserCoinDown.text = Utils.formatNumber(AppConfig.ClientConfig.UserInfo.CASH);
            }
        }

        private void UpdateCashText(Text text, long newCash, float duration = 0.3f)
        {
            // Kills the previous tween on this Text so two tweens never write it at once.
            if (dicManagerLongTo.ContainsKey(text))
            {
                dicManagerLongTo[text].Kill();
            }

            long _newCash = newCash;
            string _unit = string.Empty;
            // Large amounts are shown in thousands: 2,500,000 becomes 2500 with "K".
            if (_newCash >= 1000000)
            {
                _newCash = _newCash / 1000;
                _unit = "K";
            }

            // Counts from whatever the text shows now, so the animation continues from the
            // displayed value, read in the unit of the new one.
            long start = Utils.StringToLong(text.text) * (text.text.Contains("K") ? 1000 : 1);
            if (_unit == "K")
            {
                start = start / 1000;
            }
            var tween = DG.Tweening.DOTween.To(() => start, x => start = x, _newCash, duration)
            .OnUpdate(() =>
            {
                text.text = string.Format("{0}{1}", Utils.formatNumber(start), _unit);
            })
            .OnComplete(() =>
            {
                // Writes the exact target value when the tween ends.
                text.text = string.Format("{0}{1}", Utils.formatNumber(_newCash), _unit);
            });

            if (dicManagerLongTo.ContainsKey(text))
            {
                dicManagerLongTo[text] = tween;
            }
            else
            {
                dicManagerLongTo.Add(text, tween);
            }
        }
    }
}
