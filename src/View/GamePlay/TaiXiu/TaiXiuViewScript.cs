/*
 * Runs the Tai Xiu table screen, driven by events from TaiXiuController. Each event is registered
 * in Awake and receives its data as an object array. Tapping a door sends "RequestBetting" with
 * the chosen chip value. PlayerBettingChip then updates totals and adds a chip to the chips list,
 * tagged with its door. GatherChipOneDoorToDealer and PayCashToDoorWin move or add chips in that
 * same list, and RecyclleChipPool destroys them all. myBets holds the player's own bet on each
 * door: UpdateMoneyMyBet sets it, PlayerBettingChip adds to it, and ResetDoorBet zeroes it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;
using Base.Utils;
using Controller.GamePlay.TaiXiu;
using CoreBase;
using UnityEngine;
using UnityEngine.UI;
using Utilites;
using View.DialogEx;

namespace View.GamePlay.TaiXiu
{
    /// <summary>
    /// The Tai Xiu table: the seats (0 is the player, 1 to 8 the others, each with txtName,
    /// txtCash, imgAvatar, txtChat and txtWinLose), the doors with their totals, the player's bets
    /// and their chips, the dice, the phase with its timer and notices, and the chat. A door
    /// button bets the chosen chip on it.
    /// </summary>
    public class TaiXiuViewScript : ScreenScript
    {
        /// <summary>
        /// Indexed by the phase byte in ShowState. Phase 0 shows no text, and phase 2, "Đặt cược",
        /// is the betting phase.
        /// </summary>
        private static readonly string[] states = { "", "Chờ phiên mới", "Đặt cược", "Dừng đặt cược", "Mở bát", "Kết thúc phiên" };
        /// <summary>
        /// Indexed by the int that ShowNoty receives.
        /// </summary>
        private static readonly string[] notices = { "Chuẩn bị phiên mới", "Bắt đầu đặt cược", "Dừng đặt cược, mở bát", "Kết thúc phiên, chờ phiên mới" };
        /// <summary>
        /// Indexed by the byte that ShowDialog receives: 0 is a failed bet, 1 is too little
        /// balance.
        /// </summary>
        private static readonly string[] dialogs = { "Đặt cược không thành công.", "Số dư không đủ, vui lòng nạp thêm." };

        /// <summary>
        /// Indexed by seat number; seat 0 is the player, whose cash UpdateCashChange refreshes.
        /// </summary>
        [SerializeField] private Transform[] seats;
        /// <summary>
        /// Each door has an imgWin (its win effect) and a tfChips (its chips).
        /// </summary>
        [SerializeField] private Button[] btnDoors;
        /// <summary>
        /// txtTotalBets and txtMyBets are indexed by door in btnDoors order. ResetDoorBet walks
        /// btnDoors.Length, so each array needs at least that many entries.
        /// </summary>
        [SerializeField] private Text[] txtTotalBets;
        [SerializeField] private Text[] txtMyBets;
        /// <summary>
        /// Its length is the number of dice in a round, which UpdateOldResult uses to split the
        /// dice it receives.
        /// </summary>
        [SerializeField] private Image[] imgDices;
        /// <summary>
        /// Indexed by face minus one, so face 1 uses sprDices[0].
        /// </summary>
        [SerializeField] private Sprite[] sprDices;
        [SerializeField] private GameObject chip;
        /// <summary>
        /// Chips from a losing door are moved under this transform.
        /// </summary>
        [SerializeField] private Transform tfDealer;
        [SerializeField] private Animator animDealer;
        [SerializeField] private Text txtState;
        [SerializeField] private Text txtTimer;
        [SerializeField] private Text txtNoty;
        [SerializeField] private Text txtOldResults;
        [SerializeField] private Button btnChip;
        [SerializeField] private InputField inputChat;
        [SerializeField] private Button btnSendChat;
        [SerializeField] private Button btnBack;
        [SerializeField] private Button btnHistory;
        [SerializeField] private TaiXiuHistoryView history;

        /// <summary>
        /// One entry per round, each holding that round's dice.
        /// </summary>
        private readonly List<byte[]> oldResults = new List<byte[]>();
        /// <summary>
        /// Each chip is kept with its door number, so the chips of one door can be gathered and
        /// every chip can be destroyed at the end of a round.
        /// </summary>
        private readonly List<KeyValuePair<GameObject, int>> chips = new List<KeyValuePair<GameObject, int>>();
        private long[] myBets;
        /// <summary>
        /// Chip values come from the "TAI_XIU" config's Blinds, or a single 100 when that config is
        /// missing.
        /// </summary>
        private long[] bets;
        private int betIdx;
        /// <summary>
        /// The running timer coroutine, kept so that a new countdown can stop it.
        /// </summary>
        private Coroutine countDown;

        protected override Interface.IController CreateController()
        {
            return new TaiXiuController(this);
        }

        protected override void InitGameScriptInAwake()
        {
            base.InitGameScriptInAwake();
            RegisterUpdateEvent(ShowErrorAndLeaveTable);
            RegisterUpdateEvent(ShowState);
            RegisterUpdateEvent(FillBasicPlayerInfo);
            RegisterUpdateEvent(RemovePlayer);
            RegisterUpdateEvent(UpdateTotalBet);
            RegisterUpdateEvent(UpdateMoneyMyBet);
            RegisterUpdateEvent(UpdateOldResult);
            RegisterUpdateEvent(CountDownTime);
            RegisterUpdateEvent(ShowNoty);
            RegisterUpdateEvent(ShowDialog);
            RegisterUpdateEvent(GoToHome);
            RegisterUpdateEvent(PlayerBettingChip);
            RegisterUpdateEvent(OpenDices);
            RegisterUpdateEvent(ShowEffectDoorWin);
            RegisterUpdateEvent(HideEffectDoorWin);
            RegisterUpdateEvent(GatherChipOneDoorToDealer);
            RegisterUpdateEvent(PayCashToDoorWin);
            RegisterUpdateEvent(RecyclleChipPool);
            RegisterUpdateEvent(UpdateInfoPlayer);
            RegisterUpdateEvent(DealerShakeDisk);
            RegisterUpdateEvent(ResetDoorBet);
            RegisterUpdateEvent(OnLoginOnOtherDeviceATH0);
            RegisterUpdateEvent(ShowNoti);
            RegisterUpdateEvent(PlayerChat);
            RegisterUpdateEvent(UpdateCashChange);
            // myBets must exist before ResetDoorBet runs below, since that method writes into it.
            myBets = new long[btnDoors.Length];
            // Seats stay hidden until FillBasicPlayerInfo fills them.
            foreach (Transform seat in seats)
            {
                seat.gameObject.SetActive(false);
            }
            // These handlers read no parameters, so they can be called directly with none.
            HideEffectDoorWin();
            ResetDoorBet();
        }

        protected override void InitGameScriptInStart()
        {
            base.InitGameScriptInStart();
            if (BrareVo.Home.ButtonMiniGameScript.DicGameConfig != null && BrareVo.Home.ButtonMiniGameScript.DicGameConfig.ContainsKey("TAI_XIU"))
            {
                bets = BrareVo.Home.ButtonMiniGameScript.DicGameConfig["TAI_XIU"].Blinds;
            }
            else
            {
                bets = new long[] { 100L };
            }
            // betIdx starts at 0, so the first chip value is shown.
            btnChip.transform.Find("Text").GetComponent<Text>().text = Utils.formatNumber(bets[betIdx]);
            for (int i = 0; i < btnDoors.Length; i++)
            {
                // The lambda captures this per-door copy. The for variable i is shared across
                // iterations and would equal btnDoors.Length by the time a button is clicked.
                int door = i;
                // bets[betIdx] is read at click time, so the chip chosen last is the one bet.
                btnDoors[i].onClick.AddListener(() => Controller.OnHandleUIEvent("RequestBetting", door, bets[betIdx]));
            }
            btnChip.onClick.AddListener(BtnChipClicked);
            btnSendChat.onClick.AddListener(BtnSendChatClicked);
            // Leaving goes through the controller rather than loading the home scene directly.
            btnBack.onClick.AddListener(() => Controller.OnHandleUIEvent("RequestLeaveGame"));
            btnHistory.onClick.AddListener(history.Open);
        }

        /// <summary>
        /// The chip bet goes up a step, from the highest back to the lowest.
        /// </summary>
        private void BtnChipClicked()
        {
            // With bets {100, 500, 1000}, index 2 wraps back to 0.
            betIdx = (betIdx + 1) % bets.Length;
            btnChip.transform.Find("Text").GetComponent<Text>().text = Utils.formatNumber(bets[betIdx]);
        }

        private void BtnSendChatClicked()
        {
            // Text that is only whitespace is not sent; otherwise the trimmed text is sent and the
            // input is cleared.
            if (inputChat.text.Trim().Length > 0)
            {
                Controller.OnHandleUIEvent("SendChat", inputChat.text.Trim());
                inputChat.text = "";
            }
        }

        private Text SeatText(int pos, string name)
        {
            return seats[pos].Find(name).GetComponent<Text>();
        }

        private GameObject NewChip(Transform parent, long cash)
        {
            GameObject newChip = Instantiate(chip, parent);
            newChip.SetActive(true);
            newChip.GetComponentInChildren<Text>().text = cash.abbreviateNumber(2);
            return newChip;
        }

        private void GoHome()
        {
            LoadAssetBundle.LoadScene(TagAssetBundle.Tag_Scene.TAG_SCENE_HOME, TagAssetBundle.SceneName.HOME_SCENE, null, 0.2f);
        }

        private void ShowErrorAndLeaveTable(params object[] param)
        {
            DialogExViewScript.Instance.ShowDialog("Không vào được bàn chơi, vui lòng thử lại sau.", GoHome);
        }

        /// <summary>
        /// [0] byte phase: the doors take bets only while betting lasts.
        /// </summary>
        private void ShowState(params object[] param)
        {
            // The phase byte is an index into states.
            byte state = (byte)param[0];
            txtState.text = states[state];
            foreach (Button door in btnDoors)
            {
                // The doors are enabled only in phase 2 and disabled in every other phase.
                door.interactable = state == 2;
            }
        }

        /// <summary>
        /// [0] int seat, [1] string avatar URL, [2] long cash, [3] string nickname.
        /// </summary>
        private void FillBasicPlayerInfo(params object[] param)
        {
            int pos = (int)param[0];
            seats[pos].gameObject.SetActive(true);
            SeatText(pos, "txtName").text = (string)param[3];
            SeatText(pos, "txtCash").text = Utils.formatNumber((long)param[2]);
            // With no URL the seat keeps whatever avatar it showed before. The download runs as a
            // coroutine on this object.
            if (!string.IsNullOrEmpty((string)param[1]))
            {
                StartCoroutine(ImageLoader.HTTPLoadImage(seats[pos].Find("imgAvatar").GetComponent<Image>(), (string)param[1]));
            }
        }

        private void RemovePlayer(params object[] param)
        {
            seats[(int)param[0]].gameObject.SetActive(false);
        }

        /// <summary>
        /// [0] int door, [1] long all the bets on it.
        /// </summary>
        private void UpdateTotalBet(params object[] param)
        {
            txtTotalBets[(int)param[0]].text = Utils.formatNumber((long)param[1]);
        }

        /// <summary>
        /// [0] int door, [1] long the player's bet on it.
        /// </summary>
        private void UpdateMoneyMyBet(params object[] param)
        {
            // This replaces the stored bet for the door, whereas PlayerBettingChip adds to it.
            myBets[(int)param[0]] = (long)param[1];
            txtMyBets[(int)param[0]].text = Utils.formatNumber((long)param[1]);
        }

        /// <summary>
        /// [0] byte[] dice, three a round, oldest first: a round's dice add to the list, any other
        /// count (the table's past rounds) replaces it.
        /// </summary>
        private void UpdateOldResult(params object[] param)
        {
            byte[] dices = (byte[])param[0];
            // With 3 dice images: 3 dice are appended as one round; 30 dice clear the list and
            // give 10 rounds; 4 dice clear it, give one round and drop the extra die; 0 dice clear
            // it and leave the text empty.
            if (dices.Length != imgDices.Length)
            {
                oldResults.Clear();
            }
            for (int i = 0; i + imgDices.Length <= dices.Length; i += imgDices.Length)
            {
                oldResults.Add(dices.Skip(i).Take(imgDices.Length).ToArray());
            }
            // Rounds {1,2,3} and {6,6,5} show as "6 17".
            txtOldResults.text = string.Join(" ", oldResults.Select(d => d.Sum(x => x)));
        }

        /// <summary>
        /// [0] int seconds, [1] bool whether they are the betting's.
        /// </summary>
        private void CountDownTime(params object[] param)
        {
            // Stopping the old timer keeps two countdowns from writing to txtTimer at once.
            if (countDown != null)
            {
                StopCoroutine(countDown);
            }
            countDown = StartCoroutine(CountingDown((int)param[0], (bool)param[1] ? "Đặt cược: " : "Phiên mới sau: "));
        }

        private IEnumerator CountingDown(int seconds, string label)
        {
            // Counting includes 0: 3 seconds shows 3, 2, 1, 0 over about four seconds, then stays
            // on 0. A negative count leaves the previous text in place.
            for (int t = seconds; t >= 0; t--)
            {
                txtTimer.text = label + t;
                yield return new WaitForSecondsRealtime(1);
            }
        }

        private void ShowNoty(params object[] param)
        {
            txtNoty.text = notices[(int)param[0]];
        }

        private void ShowDialog(params object[] param)
        {
            DialogExViewScript.Instance.ShowDialog(dialogs[(byte)param[0]], null);
        }

        private void GoToHome(params object[] param)
        {
            GoHome();
        }

        /// <summary>
        /// [0] int seat, [1] byte door, [2] long bet, [3] long the bettor's cash, [4] long the door's
        /// total, [5] string nickname.
        /// </summary>
        private void PlayerBettingChip(params object[] param)
        {
            int pos = (int)param[0];
            byte door = (byte)param[1];
            SeatText(pos, "txtCash").text = Utils.formatNumber((long)param[3]);
            txtTotalBets[door].text = Utils.formatNumber((long)param[4]);
            // Only the player's seat adds to myBets; bets from other seats change just the cash,
            // the total and the chips.
            if (pos == 0)
            {
                myBets[door] += (long)param[2];
                txtMyBets[door].text = Utils.formatNumber(myBets[door]);
            }
            // The chip goes under the door's tfChips and is tagged with that door for gathering.
            chips.Add(new KeyValuePair<GameObject, int>(NewChip(btnDoors[door].transform.Find("tfChips"), (long)param[2]), door));
        }

        /// <summary>
        /// [0] byte[] the dice, one to six each.
        /// </summary>
        private void OpenDices(params object[] param)
        {
            byte[] dices = (byte[])param[0];
            for (int i = 0; i < imgDices.Length; i++)
            {
                // Dice images beyond the number of dice received are hidden.
                imgDices[i].gameObject.SetActive(i < dices.Length);
                if (i < dices.Length)
                {
                    // A face of 1 to 6 maps to sprDices[0] to [5].
                    imgDices[i].sprite = sprDices[dices[i] - 1];
                }
            }
        }

        private void ShowEffectDoorWin(params object[] param)
        {
            // Shows only this door's effect; HideEffectDoorWin clears every door's effect.
            btnDoors[(byte)param[0]].transform.Find("imgWin").gameObject.SetActive(true);
        }

        private void HideEffectDoorWin(params object[] param)
        {
            foreach (Button door in btnDoors)
            {
                door.transform.Find("imgWin").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The chips of a losing door ([0] byte) go to the dealer.
        /// </summary>
        private void GatherChipOneDoorToDealer(params object[] param)
        {
            // Moved chips stay in the list, so RecyclleChipPool still destroys them. Payout chips
            // from PayCashToDoorWin also carry a door number and would match here too.
            foreach (KeyValuePair<GameObject, int> pair in chips.Where(c => c.Value == (byte)param[0]))
            {
                // Passing false keeps each chip's local position values, placing it relative to
                // the dealer.
                pair.Key.transform.SetParent(tfDealer, false);
            }
        }

        /// <summary>
        /// [0] byte door, [1] string nickname, [2] long paid, [3] int seat: the pay goes to the seat.
        /// </summary>
        private void PayCashToDoorWin(params object[] param)
        {
            // The payout chip sits on the seat's transform but is tagged with the winning door.
            chips.Add(new KeyValuePair<GameObject, int>(NewChip(seats[(int)param[3]], (long)param[2]), (byte)param[0]));
        }

        private void RecyclleChipPool(params object[] param)
        {
            // Every tracked chip is destroyed, wherever it now sits, and the list is emptied for
            // the next round.
            foreach (KeyValuePair<GameObject, int> pair in chips)
            {
                Destroy(pair.Key);
            }
            chips.Clear();
        }

        /// <summary>
        /// [0] int seat, [1] long cash, [2] long won (or lost, below 0) this round.
        /// </summary>
        private void UpdateInfoPlayer(params object[] param)
        {
            int pos = (int)param[0];
            long winLose = (long)param[2];
            SeatText(pos, "txtCash").text = Utils.formatNumber((long)param[1]);
            // Only a positive amount gets a "+"; zero and losses show as formatNumber gives them.
            SeatText(pos, "txtWinLose").text = (winLose > 0 ? "+" : "") + Utils.formatNumber(winLose);
        }

        /// <summary>
        /// A new round: the dice and the last round's wins and losses go.
        /// </summary>
        private void DealerShakeDisk(params object[] param)
        {
            foreach (Transform seat in seats)
            {
                // Every seat is cleared, including hidden ones.
                seat.Find("txtWinLose").GetComponent<Text>().text = "";
            }
            foreach (Image dice in imgDices)
            {
                dice.gameObject.SetActive(false);
            }
            animDealer.Play("DealerShakeDisk");
        }

        private void ResetDoorBet(params object[] param)
        {
            // This zeroes the player's bets and the door totals but leaves the chips alone.
            for (int i = 0; i < btnDoors.Length; i++)
            {
                myBets[i] = 0;
                txtMyBets[i].text = "0";
                txtTotalBets[i].text = "0";
            }
        }

        private void OnLoginOnOtherDeviceATH0(params object[] param)
        {
            DialogExViewScript.Instance.ShowDialog((string)param[0], () =>
            {
                // The user info is cleared before leaving, so the home scene starts logged out.
                AppConfig.ClientConfig.UserInfo.ClearUserInfo();
                GoHome();
            });
        }

        private void ShowNoti(params object[] param)
        {
            DialogExViewScript.Instance.ShowNotification((string)param[0]);
        }

        /// <summary>
        /// [0] int seat, [1] string message.
        /// </summary>
        private void PlayerChat(params object[] param)
        {
            SeatText((int)param[0], "txtChat").text = (string)param[1];
        }

        private void UpdateCashChange(params object[] param)
        {
            // Reads the stored cash rather than any parameter, so it must be called after
            // UserInfo.CASH changes.
            SeatText(0, "txtCash").text = Utils.formatNumber(AppConfig.ClientConfig.UserInfo.CASH);
        }
    }
}
