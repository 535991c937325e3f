/*
 * Runs one table of a dice betting game: it asks the server for a table snapshot, turns server
 * responses and pushes into named view updates, and turns view events into bet, leave and chat
 * requests. GameState gates the table pushes: sending the snapshot request sets it to NONE, every
 * BSF push handler returns early while it is NONE, and the snapshot handler stores the real state
 * only after its replay animation ends. Players maps nicknames to seat objects, with the local
 * user at seat 0; PlayerSits records which of seats 1 to 8 are taken. Animations run as coroutines
 * on the shared MonoInstance, and the table handlers wait on each step, so a push's handler lasts
 * as long as its animation.
 */
namespace Controller.GamePlay.TaiXiu
{
    using AppConfig;
    using Broadcast;
    using CoreBase.Controller;
    using GameProtocol;
    using GameProtocol.ATH;
    using GameProtocol.BSF;
    using Interface;
    using Listener;
    using Network;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Utilities.Custom;

    public class TaiXiuController : ScreenController
    {
        /// <summary>
        /// Starts as INNIT, the enum's zero value, and is NONE while a snapshot request is
        /// outstanding. Otherwise it holds the last state cast from a server byte;
        /// HandlePushBSF4OpenDices shows ENGAME but never stores it here.
        /// </summary>
        private EGameState GameState;
        /// <summary>
        /// Queued coroutine steps that ProcessDataQueue yields in insertion order and then clears.
        /// The constructor creates it, so it exists before StartController runs.
        /// </summary>
        private readonly List<IEnumerator> DataQueue;
        /// <summary>
        /// Keyed by nickname, so the bet, payout, chat and info handlers look players up by the
        /// nickname the server sends and skip any nickname not found here. StartController replaces
        /// it with a new dictionary.
        /// </summary>
        private Dictionary<string, PlayerObject> Players;
        /// <summary>
        /// Seat number to taken flag, for seats 1 to 8 only. Seat 0 (the local user) and any
        /// position past 8 are never keys, which is why every write is guarded by ContainsKey.
        /// </summary>
        private Dictionary<int, bool> PlayerSits;

        public TaiXiuController(IView view) : base(view)
        {
            this.DataQueue = new List<IEnumerator>();
        }

        /// <summary>
        /// The BSF sequence code is added before the base start and removed again in
        /// StopController. The snapshot request is sent before the view event handlers are
        /// registered; its answer comes back through the DataListener.
        /// </summary>
        public override void StartController()
        {
            Network.AddSequenceCode(AppConfig.GameConfig.RequestCode.BSF);
            base.StartController();
            this.Players = new Dictionary<string, PlayerObject>();
            this.InitPlayerSit();
            this.RequestGetTableInfoBSF0();
            this.RegisterEventHandler(new DlgHandleUIEvent(this.RequestBetting));
            this.RegisterEventHandler(new DlgHandleUIEvent(this.RequestLeaveGame));
            this.RegisterEventHandler(new DlgHandleUIEvent(this.StartNetWork));
            this.RegisterEventHandler(new DlgHandleUIEvent(this.StopNetWork));
            this.RegisterEventHandler(new DlgHandleUIEvent(this.SendChat));
        }

        private void InitPlayerSit()
        {
            // All eight seats start free; calling this again after a reconnect discards every flag
            // set by earlier pushes.
            this.PlayerSits = new Dictionary<int, bool>
            {
                { 
                    1,
                    false
                },
                { 
                    2,
                    false
                },
                { 
                    3,
                    false
                },
                { 
                    4,
                    false
                },
                { 
                    5,
                    false
                },
                { 
                    6,
                    false
                },
                { 
                    7,
                    false
                },
                { 
                    8,
                    false
                }
            };
        }

        protected override void RegisterPushHandlers()
        {
            base.RegisterPushHandlers();
            // Keep these prefixes in step with UnregisterPushHandlers. ATH, ACC and CHD bring the
            // login-elsewhere, cash and chat pushes into HandlePush alongside the table's BSF
            // pushes.
            PushManager.Instance.RegisterPushHandler("BSF", this);
            PushManager.Instance.RegisterPushHandler("ATH", this);
            PushManager.Instance.RegisterPushHandler("ACC", this);
            PushManager.Instance.RegisterPushHandler("CHD", this);
            // The APP subscription is what lets HandleAppMessage see CashChanged, including the
            // one PushACC5ADDKOIN broadcasts.
            BroadcastReceiver.Instance.AddMessenger(MessageCode.APP, this);
        }

        public override void UnregisterPushHandlers()
        {
            base.UnregisterPushHandlers();
            PushManager.Instance.UnRegisterPushHandler("BSF", this);
            PushManager.Instance.UnRegisterPushHandler("ATH", this);
            PushManager.Instance.UnRegisterPushHandler("ACC", this);
            PushManager.Instance.UnRegisterPushHandler("CHD", this);
            BroadcastReceiver.Instance.RemoveMessenger(MessageCode.APP, this);
        }

        protected override void HandleNetworkDeath(object Msg)
        {
            // Set before the base handler runs. INNIT is the only state in which ProcessDataQueue
            // skips the queue; push handlers test for NONE, not INNIT, so they still run.
            this.GameState = EGameState.INNIT;
            base.HandleNetworkDeath(Msg);
        }

        protected override void HandleNetworkDisconnect(object Msg)
        {
            base.HandleNetworkDisconnect(Msg);
        }

        protected override void HandleNetworkLostSession(object Msg)
        {
            base.HandleNetworkLostSession(Msg);
        }

        protected override void HandleNetworkConnected(object Msg)
        {
            base.HandleNetworkConnected(Msg);
        }

        /// <summary>
        /// Reconnect rebuilds the table from scratch: bet doors and chips are cleared, the players
        /// leave their seats, seats are freed and table info is requested again, which seats the
        /// players still at the table.
        /// </summary>
        protected override void HandleNetworkReconnected(object Msg)
        {
            base.HandleNetworkReconnected(Msg);
            this.ResetDoorBet();
            this.View.OnUpdateView("RecyclleChipPool", new object[0]);
            // This INNIT lasts only until RequestGetTableInfoBSF0 below sets NONE, so table pushes
            // stay ignored until the new snapshot is applied.
            this.GameState = EGameState.INNIT;
            foreach (PlayerObject player in this.Players.Values)
            {
                // Each seat is removed from the view before the dictionary is cleared, because
                // POSITION is read from the player objects.
                this.View.OnUpdateView("RemovePlayer", new object[] { player.POSITION });
            }
            this.Players.Clear();
            this.InitPlayerSit();
            this.RequestGetTableInfoBSF0();
        }

        public override void StopController()
        {
            Network.RemoveSequenceCode(AppConfig.GameConfig.RequestCode.BSF);
            // StopAllCoroutines acts on the shared MonoInstance behaviour, so it halts every
            // coroutine running there, including the ones this controller started.
            MonoInstance.Instance.StopAllCoroutines();
            base.StopController();
        }

        protected override void HandleAppMessage(MessageType Type, object Msg)
        {
            base.HandleAppMessage(Type, Msg);
            if (Type == MessageType.CashChanged)
            {
                this.View.OnUpdateView("UpdateCashChange", new object[0]);
            }
        }

        private void RequestGetTableInfoBSF0()
        {
            // GameState becomes NONE after the send, so BSF pushes arriving before the response
            // handler finishes are dropped, and the table is seeded from the snapshot instead.
            DataListener listener = new DataListener(this.HandlerResponseBSF0_FillTableInfo);
            BSF0_Request oper = new BSF0_Request();
            Network.SendOperation(oper, listener);
            this.GameState = EGameState.NONE;
        }

        private void RequestBetting(object[] param)
        {
            // param[0] must be a boxed int and param[1] a boxed long; any other boxed type throws
            // InvalidCastException at the cast. The int goes through its string form into
            // byte.Parse, which throws OverflowException outside 0 to 255, for example for 256.
            byte slotId = byte.Parse(((int)param[0]).ToString());
            long cashBet = (long)param[1];
            // The response handler only reacts to errors; chips, cash and totals change only when
            // a BSF2 push is handled.
            DataListener listener = new DataListener(this.HandleResponsePlayerBetting);
            BSF2_Request oper = new BSF2_Request {
                SlotId = slotId,
                CashBet = cashBet
            };
            Network.SendOperation(oper, listener);
        }

        private void RequestLeaveGame(object[] param)
        {
            DataListener listener = new DataListener(this.HandleResponsePlayerLeaveTable);
            BSF1_Request oper = new BSF1_Request();
            Network.SendOperation(oper, listener);
        }

        private void StartNetWork(object[] param)
        {
            Network.StartNetwork();
        }

        private void StopNetWork(object[] param)
        {
            Network.StopNetwork();
        }

        private void SendChat(object[] param)
        {
            // param[0] must be the message string. The chat line is drawn when a CHD9 push for a
            // seated nickname is handled, not from this request's response.
            string message = (string)param[0];
            DataListener listener = new DataListener(this.HandlerResponseBSF9Chat);
            BSF9_Request oper = new BSF9_Request {
                Message = message
            };
            Network.SendOperation(oper, listener);
        }

        private IEnumerator HandlerResponseBSF0_FillTableInfo(string coderun, Dictionary<byte, object> data)
        {
            BSF0_Response response = new BSF0_Response(data);
            // On any nonzero error code GameState stays NONE, so table pushes keep being dropped
            // while the view leaves.
            if (response.ErrorCode != 0)
            {
                this.View.OnUpdateView("ShowErrorAndLeaveTable", new object[0]);
                yield break;
            }
            this.View.OnUpdateView("ShowState", new object[] { response.GameState });
            int length = response.Players.Length;
            // The local user always takes seat 0 from ClientConfig values, and server players fill
            // seats 1 to N in array order; with three players the seats are 0, 1, 2 and 3. Seats
            // above 8 get no PlayerSits flag.
            this.FillPlayerInfo(0, ClientConfig.UserInfo.AVATAR, ClientConfig.UserInfo.CASH, ClientConfig.UserInfo.DISPLAY_NAME);
            for (int i = 0; i < length; i++)
            {
                this.FillPlayerInfo(i + 1, response.Players[i].Avatar, response.Players[i].Cash, response.Players[i].Nickname);
            }
            // Both arrays are per slot, and each entry is sent to the view with its array index as
            // the slot number.
            this.UpdateTotalBet(response.TotalBets);
            this.UpdateMyBet(response.CurrentBets);
            this.View.OnUpdateView("UpdateOldResult", new object[] { response.OldDices });
            yield return MonoInstance.Instance.StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.1f));
            // Replays the phase the table is in. WAITTING runs the 3 second shake, BETTING and
            // REVIEW start the countdown from RemainTime (true for betting, false for review), and
            // DICES replays the 6 second reveal. Other states only get their label.
            switch (response.GameState)
            {
                case (byte)EGameState.WAITTING:
                    yield return MonoInstance.Instance.StartCoroutine(this.IEShowDealerShakeDisk());
                    break;

                case (byte)EGameState.BETTING:
                    this.View.OnUpdateView("CountDownTime", new object[] { response.RemainTime, true });
                    break;

                case (byte)EGameState.DICES:
                    yield return MonoInstance.Instance.StartCoroutine(this.IEShowStateDices(response.Dices));
                    break;

                case (byte)EGameState.REVIEW:
                    this.View.OnUpdateView("CountDownTime", new object[] { response.RemainTime, false });
                    this.View.OnUpdateView("ShowNoty", new object[] { 3 });
                    break;
            }
            // Stored only after the replay; until then GameState is still NONE, and every table
            // push that arrives meanwhile is dropped.
            this.GameState = (EGameState)response.GameState;
            yield return null;
        }

        private IEnumerator HandleResponsePlayerBetting(string coderun, Dictionary<byte, object> data)
        {
            BSF2_Response response = new BSF2_Response(data);
            if (response.ErrorCode != 0)
            {
                // Only error code 2 opens a dialog, with argument byte 1; other errors produce
                // nothing.
                if (response.ErrorCode == 2)
                {
                    this.View.OnUpdateView("ShowDialog", new object[] { (byte) 1 });
                }
                yield break;
            }
            yield return null;
        }

        private IEnumerator HandleResponsePlayerLeaveTable(string coderun, Dictionary<byte, object> data)
        {
            // The response is parsed but not read, so the view goes home whatever the server
            // answered.
            new BSF1_Response(data);
            this.View.OnUpdateView("GoToHome", new object[0]);
            yield return null;
        }

        private IEnumerator HandlerResponseBSF9Chat(string coderun, Dictionary<byte, object> data)
        {
            BSF9_Response response = new BSF9_Response(data);
            // Errors are not shown, and success has no further effect here.
            if (response.ErrorCode != 0)
            {
                yield break;
            }
            yield return null;
        }

        /// <summary>
        /// Yields each queued coroutine to the caller, and Unity runs each one to completion before
        /// moving on, then empties the list. In INNIT nothing is yielded and the queue is kept.
        /// Adding to DataQueue while this runs makes the list enumerator throw
        /// InvalidOperationException.
        /// </summary>
        private IEnumerator ProcessDataQueue()
        {
            if (this.GameState != EGameState.INNIT)
            {
                IEnumerator enumerator = this.DataQueue.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    yield return enumerator.Current;
                }
                this.DataQueue.Clear();
            }
            yield return null;
        }

        /// <summary>
        /// The BSF cases yield on their handler coroutines, so HandlePush lasts as long as each
        /// animation. ATH0, ACC5 and CHD9 are started and left running, so for those it returns at
        /// once. CHD9 chat goes to HandlerPushBSF9Chat; a null or unknown code does nothing.
        /// </summary>
        public override IEnumerator HandlePush(string coderun, Dictionary<byte, object> data)
        {
            if (coderun != null)
            {
                switch (coderun)
                {
                    case "BSF0":
                        yield return MonoInstance.Instance.StartCoroutine(this.HandlerPushBSF0(data));
                        break;

                    case "BSF2":
                        yield return MonoInstance.Instance.StartCoroutine(this.HandlePushBSF2PlayerBetting(data));
                        break;

                    case "BSF3":
                        yield return MonoInstance.Instance.StartCoroutine(this.HandlerPushBSF3EndGame(data));
                        break;

                    case "BSF4":
                        yield return MonoInstance.Instance.StartCoroutine(this.HandlePushBSF4OpenDices(data));
                        break;

                    case "BSF5":
                        yield return MonoInstance.Instance.StartCoroutine(this.HandlePushBSF5ChangeStateGame(data));
                        break;

                    case "ATH0":
                        MonoInstance.Instance.StartCoroutine(this.OnPush_LoginOnOtherDeviceATH0(data));
                        break;

                    case "ACC5":
                        MonoInstance.Instance.StartCoroutine(this.PushACC5ADDKOIN(data));
                        break;

                    case "CHD9":
                        MonoInstance.Instance.StartCoroutine(this.HandlerPushBSF9Chat(data));
                        break;
                }
            }
        }

        private IEnumerator HandlerPushBSF0(Dictionary<byte, object> data)
        {
            // Join or leave push; while the snapshot is pending it is dropped.
            if (this.GameState == EGameState.NONE)
            {
                yield break;
            }
            var push = new BSF0_Push(data);
            // Cash -1 marks a leaving player: the seat is cleared in the view and in PlayerSits
            // and the entry is removed. An unknown nickname is ignored.
            if (push.Player.Cash == -1L)
            {
                if (this.Players.ContainsKey(push.Player.Nickname))
                {
                    this.View.OnUpdateView("RemovePlayer", new object[] { this.Players[push.Player.Nickname].POSITION });
                    if (this.PlayerSits.ContainsKey(this.Players[push.Player.Nickname].POSITION))
                    {
                        this.PlayerSits[this.Players[push.Player.Nickname].POSITION] = false;
                    }
                    this.Players.Remove(push.Player.Nickname);
                }
            }
            else
            {
                // Seat choice is the first free flag PlayerSits yields, else Players.Count.
                // Example: the local user plus players in seats 1 and 2 give Count 3 and first
                // free seat 3. With all eight seats taken, Count is 9 and the newcomer gets seat
                // 9, which PlayerSits does not track. An exception in the lookup also leaves pos
                // at Count.
                int pos = this.Players.Count;
                try
                {
                    var source = from p in this.PlayerSits
                                 where !p.Value
                                 select p;
                    if ((source != null) && (source.Count() > 0))
                    {
                        pos = source.FirstOrDefault().Key;
                    }
                }
                catch
                {
                }
                // A nickname already seated keeps its position; only its data are refreshed.
                this.FillPlayerInfo(this.Players.ContainsKey(push.Player.Nickname) ? this.Players[push.Player.Nickname].POSITION : pos, push.Player.Avatar, push.Player.Cash, push.Player.Nickname);
            }
            yield return null;
        }

        private IEnumerator HandlePushBSF2PlayerBetting(Dictionary<byte, object> data)
        {
            // This amounts to requiring BETTING. Bets pushed in any other state, or by nicknames
            // that are not seated, are not shown.
            if ((this.GameState != EGameState.NONE) && (this.GameState == EGameState.BETTING))
            {
                BSF2_Push push = new BSF2_Push(data);
                if (this.Players.ContainsKey(push.Nickname))
                {
                    // The local user's cash in ClientConfig.UserInfo also follows the server's
                    // CurrentCash.
                    if (push.Nickname.Equals(ClientConfig.UserInfo.DISPLAY_NAME))
                    {
                        ClientConfig.UserInfo.CASH = push.CurrentCash;
                    }
                    this.Players[push.Nickname].MONEY = push.CurrentCash;
                    this.View.OnUpdateView("PlayerBettingChip", new object[] { this.Players[push.Nickname].POSITION, push.SlotId, push.CashBet, push.CurrentCash, push.TotalBet, push.Nickname });
                }
                yield return null;
            }
        }

        private IEnumerator HandlerPushBSF3EndGame(Dictionary<byte, object> data)
        {
            if (this.GameState != EGameState.NONE)
            {
                // Settlement runs strictly in sequence. Winning slots are highlighted (2 s plus
                // 0.2 s), chips from losing slots go to the dealer (1 s), payouts follow (4 s,
                // then the chip pool is recycled), player cash and win/lose are shown (1 s), and
                // only then are the bet slots reset. That is about 8.2 s in all.
                BSF3_Push push = new BSF3_Push(data);
                yield return MonoInstance.Instance.StartCoroutine(this.IEShowEffectDoorWin(push.WinSlots));
                yield return MonoInstance.Instance.StartCoroutine(this.IEGatherChipDoorLoser(push.LoseSlots));
                yield return MonoInstance.Instance.StartCoroutine(this.IEPayMoneyToPlayer(push.MoneyPaySlots));
                yield return MonoInstance.Instance.StartCoroutine(this.IEUpdateInfoPlayer(push.Players));
                this.ResetDoorBet();
                yield return null;
            }
        }

        private IEnumerator HandlePushBSF4OpenDices(Dictionary<byte, object> data)
        {
            if (this.GameState != EGameState.NONE)
            {
                // The ENGAME label is shown but GameState is left unchanged. The 3 second wait
                // after notice 2 comes before the 6 second reveal, so this push takes about 9
                // seconds.
                BSF4_Push push = new BSF4_Push(data);
                this.View.OnUpdateView("ShowState", new object[] { (byte)EGameState.ENGAME });
                this.View.OnUpdateView("ShowNoty", new object[] { 2 });
                yield return MonoInstance.Instance.StartCoroutine(CoroutineUtil.WaitForRealSeconds(3f));
                yield return MonoInstance.Instance.StartCoroutine(this.IEShowStateDices(push.Dices));
                yield return null;
            }
        }

        private IEnumerator HandlePushBSF5ChangeStateGame(Dictionary<byte, object> data)
        {
            if (this.GameState == EGameState.NONE)
            {
                yield break;
            }
            BSF5_Push push = new BSF5_Push(data);
            // A change back to WAITTING during betting is dropped, so GameState stays BETTING;
            // every other change is stored and shown.
            if ((this.GameState == EGameState.BETTING) && (push.GameState == (byte)EGameState.WAITTING))
            {
                yield break;
            }
            this.GameState = (EGameState)push.GameState;
            this.View.OnUpdateView("ShowState", new object[] { push.GameState });
            // DICES and ENGAME have no case, so they only update the state label. WAITTING takes 3
            // s plus the 3 s shake; BETTING waits 3 s after starting the countdown.
            switch (push.GameState)
            {
                case (byte)EGameState.WAITTING:
                    this.View.OnUpdateView("ShowNoty", new object[] { 0 });
                    yield return MonoInstance.Instance.StartCoroutine(CoroutineUtil.WaitForRealSeconds(3f));
                    yield return MonoInstance.Instance.StartCoroutine(this.IEShowDealerShakeDisk());
                    break;

                case (byte)EGameState.BETTING:
                    this.View.OnUpdateView("CountDownTime", new object[] { push.RemainTime, true });
                    this.View.OnUpdateView("ShowNoty", new object[] { 1 });
                    yield return MonoInstance.Instance.StartCoroutine(CoroutineUtil.WaitForRealSeconds(3f));
                    break;

                case (byte)EGameState.REVIEW:
                    this.View.OnUpdateView("CountDownTime", new object[] { push.RemainTime, false });
                    this.View.OnUpdateView("ShowNoty", new object[] { 3 });
                    break;
            }
            yield return null;
        }

        private IEnumerator OnPush_LoginOnOtherDeviceATH0(Dictionary<byte, object> data)
        {
            ATH0_Push push = new ATH0_Push(data);
            this.View.OnUpdateView("OnLoginOnOtherDeviceATH0", new object[] { push.Message });
            yield return null;
        }

        private IEnumerator PushACC5ADDKOIN(Dictionary<byte, object> data)
        {
            GameProtocol.ACC.ACC5_Push push = new GameProtocol.ACC.ACC5_Push(data);
            // Cash comes from the push, and CashChanged is broadcast on APP; because this
            // controller listens on APP, HandleAppMessage can also refresh the view's cash.
            ClientConfig.UserInfo.CASH = push.Cash;
            this.View.OnUpdateView("ShowNoti", new object[] { push.Message });
            BroadcastReceiver.Instance.BroadcastMessage(MessageCode.APP, MessageType.CashChanged, null);
            yield return null;
        }

        private IEnumerator HandlerPushBSF9Chat(Dictionary<byte, object> data)
        {
            BSF9_Push push = new BSF9_Push(data);
            // Chat from a nickname that is not seated is dropped.
            if (this.Players.ContainsKey(push.Nickname))
            {
                PlayerObject playerObject = this.Players[push.Nickname];
                this.View.OnUpdateView("PlayerChat", new object[] { playerObject.POSITION, push.Message });
            }
            yield return null;
        }

        /// <summary>
        /// Cash -1 removes the player, as HandlerPushBSF0 does. Otherwise a known nickname is moved
        /// to pos and refreshed, and a new one is created with MONEY and POSITION set. Either way a
        /// seat between 1 and 8 is marked taken, and the view is told to draw the seat at pos.
        /// </summary>
        private void FillPlayerInfo(int pos, string avatar, long cash, string nickname)
        {
            if (cash == -1L)
            {
                if (this.Players.ContainsKey(nickname))
                {
                    this.View.OnUpdateView("RemovePlayer", new object[] { this.Players[nickname].POSITION });
                    if (this.PlayerSits.ContainsKey(this.Players[nickname].POSITION))
                    {
                        this.PlayerSits[this.Players[nickname].POSITION] = false;
                    }
                    this.Players.Remove(nickname);
                }
            }
            else
            {
                if (this.Players.ContainsKey(nickname))
                {
                    this.Players[nickname].POSITION = pos;
                    this.Players[nickname].InitData(nickname, cash, avatar);
                    if (this.PlayerSits.ContainsKey(this.Players[nickname].POSITION))
                    {
                        this.PlayerSits[this.Players[nickname].POSITION] = true;
                    }
                }
                else
                {
                    PlayerObject playerObject = new PlayerObject {
                        MONEY = cash,
                        POSITION = pos
                    };
                    playerObject.InitData(nickname, cash, avatar);
                    this.Players.Add(nickname, playerObject);
                    if (this.PlayerSits.ContainsKey(this.Players[nickname].POSITION))
                    {
                        this.PlayerSits[this.Players[nickname].POSITION] = true;
                    }
                }
                this.View.OnUpdateView("FillBasicPlayerInfo", new object[] { pos, avatar, cash, nickname });
            }
        }

        private IEnumerator IEShowStateDices(byte[] dices)
        {
            // The reveal takes 6 s: 3 s with the dice shown, then the result history is updated,
            // then another 3 s.
            this.View.OnUpdateView("OpenDices", new object[] { dices });
            yield return MonoInstance.Instance.StartCoroutine(CoroutineUtil.WaitForRealSeconds(3f));
            this.View.OnUpdateView("UpdateOldResult", new object[] { dices });
            yield return MonoInstance.Instance.StartCoroutine(CoroutineUtil.WaitForRealSeconds(3f));
            yield return null;
        }

        private IEnumerator IEShowEffectDoorWin(byte[] DoorWin)
        {
            // All winning slots are highlighted together before one shared wait.
            int i = 0;
            while (i < DoorWin.Length)
            {
                this.View.OnUpdateView("ShowEffectDoorWin", new object[] { DoorWin[i] });
                i++;
            }
            yield return MonoInstance.Instance.StartCoroutine(CoroutineUtil.WaitForRealSeconds(2f));
            this.View.OnUpdateView("HideEffectDoorWin", new object[0]);
            yield return MonoInstance.Instance.StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.2f));
        }

        private IEnumerator IEGatherChipDoorLoser(byte[] door)
        {
            int i = 0;
            while (i < door.Length)
            {
                this.View.OnUpdateView("GatherChipOneDoorToDealer", new object[] { door[i] });
                i++;
            }
            yield return MonoInstance.Instance.StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f));
        }

        private IEnumerator IEPayMoneyToPlayer(SlotPayCash[] slotPayCash)
        {
            int i = 0;
            // Makes one view call per slot and seated winner, carrying the slot, nickname,
            // win/lose amount and seat. For example, two slots with two seated players each make
            // four calls, then one 4 s wait before the chip pool is recycled.
            while (i < slotPayCash.Length)
            {
                int length = slotPayCash[i].Players.Length;
                int j = 0;
                while (j < length)
                {
                    if (this.Players.ContainsKey(slotPayCash[i].Players[j].Nickname))
                    {
                        this.View.OnUpdateView("PayCashToDoorWin", new object[] { slotPayCash[i].SlotId, slotPayCash[i].Players[j].Nickname, slotPayCash[i].Players[j].WinLoseCash, this.Players[slotPayCash[i].Players[j].Nickname].POSITION });
                    }
                    j++;
                }
                i++;
            }
            yield return MonoInstance.Instance.StartCoroutine(CoroutineUtil.WaitForRealSeconds(4f));
            this.View.OnUpdateView("RecyclleChipPool", new object[0]);
            yield return null;
        }

        private IEnumerator IEUpdateInfoPlayer(PlayerWinLose[] playerWinLose)
        {
            int i = 0;
            while (i < playerWinLose.Length)
            {
                if (this.Players.ContainsKey(playerWinLose[i].Nickname))
                {
                    PlayerObject playerObject = this.Players[playerWinLose[i].Nickname];
                    playerObject.MONEY = playerWinLose[i].CurrentCash;
                    // Seat 0 and a nickname equal to the local display name both update
                    // ClientConfig cash; for the local user both checks match and write the same
                    // value.
                    if (playerObject.POSITION == 0)
                    {
                        ClientConfig.UserInfo.CASH = playerWinLose[i].CurrentCash;
                    }
                    object[] args = new object[] { playerObject.POSITION, playerWinLose[i].CurrentCash, playerWinLose[i].WinLoseCash };
                    this.View.OnUpdateView("UpdateInfoPlayer", args);
                    if (playerWinLose[i].Nickname.Equals(ClientConfig.UserInfo.DISPLAY_NAME))
                    {
                        ClientConfig.UserInfo.CASH = playerWinLose[i].CurrentCash;
                    }
                }
                i++;
            }
            yield return MonoInstance.Instance.StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f));
            yield return null;
        }

        private IEnumerator IEShowDealerShakeDisk()
        {
            this.View.OnUpdateView("DealerShakeDisk", new object[0]);
            yield return MonoInstance.Instance.StartCoroutine(CoroutineUtil.WaitForRealSeconds(3f));
        }

        private void UpdateTotalBet(long[] totals)
        {
            int i = 0;
            // Index i is the slot number passed to the view, so totals[0] belongs to slot 0;
            // UpdateMyBet below works the same way.
            while (i < totals.Length)
            {
                this.View.OnUpdateView("UpdateTotalBet", new object[] { i, totals[i] });
                i++;
            }
        }

        private void UpdateMyBet(long[] mybets)
        {
            int i = 0;
            while (i < mybets.Length)
            {
                this.View.OnUpdateView("UpdateMoneyMyBet", new object[] { i, mybets[i] });
                i++;
            }
        }

        private void ResetDoorBet()
        {
            this.View.OnUpdateView("ResetDoorBet", new object[0]);
        }

        /// <summary>
        /// Values are cast to and from the GameState bytes of responses and pushes, so each number
        /// has to match those bytes; declaration order does not matter. INNIT is 0 and therefore
        /// the field's default.
        /// </summary>
        private enum EGameState : byte
        {
            BETTING = 2,
            DICES = 3,
            ENGAME = 4,
            INNIT = 0,
            NONE = 6,
            REVIEW = 5,
            WAITTING = 1
        }
    }
}
