// Part of the stand-in of the game's server: BSF, Tai Xiu, one table whose rounds every player at it
// shares: waiting (1), betting (2), the dice (3, with the BSF4 push), settling (4, with the BSF3
// push) and the review (5), each phase told by the BSF5 push. Three dice of 11 or more win the door
// Tài (1), less the door Xỉu (0); a bet on the winning door gets twice its stake. BSF0 joins the
// table (the others get the BSF0 push), BSF1 leaves it, BSF2 bets (the BSF2 push to all), BSF7 lists
// the last rounds' dice, BSF8 the player's bets, BSF9 chats (the CHD9 push, with the BSF keys the
// client reads it with).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GameProtocol.BSF;
using GameProtocol.Protocol;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class TaiXiu
    {
        public const string GameId = "TAI_XIU";

        public const byte Tai = 1;

        /// <summary>
        /// The players a table seats, as the client shows them: itself and eight others.
        /// </summary>
        public const int Seats = 9;

        /// <summary>
        /// How many rounds' dice are kept.
        /// </summary>
        public const int Kept = 20;

        /// <summary>
        /// The seconds of each phase 1 to 5, read as the timer runs. The dice and the settling last
        /// as long as the client takes to show them.
        /// </summary>
        public static readonly int[] Seconds = { 0, 6, 20, 10, 10, 5 };

        private static readonly string[] DoorNames = { "Xỉu", "Tài" };

        private readonly Server server;
        private readonly Dictionary<Session, Account> table = new Dictionary<Session, Account>();
        private readonly Dictionary<Account, long[]> bets = new Dictionary<Account, long[]>();
        private readonly List<byte[]> results = new List<byte[]>();
        private readonly Histories<BSFHistoryByUser> histories = new Histories<BSFHistoryByUser>();
        private readonly Timer timer;
        private long round = 1;
        private byte state = 1;
        private DateTime phaseStart = DateTime.UtcNow;
        private byte[] dice = new byte[0];

        private TaiXiu(Server server)
        {
            this.server = server;
            timer = new Timer(Tick, null, 250, 250);
        }

        public static void Register(Server server)
        {
            TaiXiu game = new TaiXiu(server);
            server.Register("BSF0", game.Join, true);
            server.Register("BSF1", game.Leave, true);
            server.Register("BSF2", game.Bet, true);
            server.Register("BSF7", game.Rounds, true);
            server.Register("BSF8", game.History, true);
            server.Register("BSF9", game.Chat, true);
        }

        /// <summary>
        /// The door three dice win: Tài (1) from 11, Xỉu (0) to 10.
        /// </summary>
        public static byte Door(byte[] dice)
        {
            return (byte)(dice.Sum(d => d) >= 11 ? Tai : 0);
        }

        private static string Name(Account account)
        {
            return string.IsNullOrEmpty(account.Nickname) ? account.Username : account.Nickname;
        }

        private int RemainTime()
        {
            return Math.Max(0, (int)Math.Ceiling(Seconds[state] - (DateTime.UtcNow - phaseStart).TotalSeconds));
        }

        private long[] Totals()
        {
            return Enumerable.Range(0, DoorNames.Length).Select(d => bets.Values.Sum(b => b[d])).ToArray();
        }

        private void Send(JObject push, Session except = null)
        {
            foreach (Session session in table.Keys.Where(s => s != except))
            {
                session.Send(push);
            }
        }

        private void Seat(Session except, Account account, long cash)
        {
            BSFPlayer player = new BSFPlayer { Nickname = Name(account), Avatar = account.Avatar, Cash = cash };
            Send(Wire.Push("BSF0").Put(BSF_ParameterCode.Players, player), except);
        }

        /// <summary>
        /// Seats the player: the table's phase, its bets and last dice, and the others at it.
        /// </summary>
        private JObject Join(Session session, JObject request)
        {
            Account account = session.Account;
            Prune();
            if (!table.ContainsKey(session))
            {
                if (table.Count >= Seats)
                {
                    return Wire.Error(ReturnCode.TABLE_ERROR, "Bàn chơi đã đủ người, vui lòng thử lại sau.");
                }
                table[session] = account;
                Seat(session, account, account.Cash);
            }
            long[] mine;
            bets.TryGetValue(account, out mine);
            return Wire.Ok()
                .Put(BSF_ParameterCode.GameState, state)
                .Put(BSF_ParameterCode.RemainTime, RemainTime())
                .Put(BSF_ParameterCode.TotalBets, Totals())
                .Put(BSF_ParameterCode.CurrentBets, mine ?? new long[DoorNames.Length])
                .Put(BSF_ParameterCode.Dices, dice)
                .Put(BSF_ParameterCode.OldDices, results.AsEnumerable().Reverse().SelectMany(d => d).ToArray())
                .Put(BSF_ParameterCode.Players, table.Where(p => p.Key != session)
                    .Select(p => new BSFPlayer { Nickname = Name(p.Value), Avatar = p.Value.Avatar, Cash = p.Value.Cash }).ToArray());
        }

        private JObject Leave(Session session, JObject request)
        {
            Account account;
            if (table.TryGetValue(session, out account))
            {
                table.Remove(session);
                Seat(null, account, -1);
            }
            return Wire.Ok();
        }

        /// <summary>
        /// Bets add up on any door while the betting lasts.
        /// </summary>
        private JObject Bet(Session session, JObject request)
        {
            Account account = session.Account;
            byte door = request.Get<byte>(BSF_ParameterCode.SlotId);
            long cash = request.Get<long>(BSF_ParameterCode.CashBet);
            if (!table.ContainsKey(session) || door >= DoorNames.Length || cash <= 0)
            {
                return Wire.Error("Dữ liệu không hợp lệ.");
            }
            if (state != 2)
            {
                return Wire.Error("Đã hết thời gian đặt cược, vui lòng chờ phiên sau.");
            }
            if (account.Cash < cash)
            {
                // The client answers error 2 with its dialog of too little money.
                return Wire.Error(ReturnCode.CANCEL_CASHIN, "Số dư không đủ, vui lòng nạp thêm.");
            }
            long[] mine;
            if (!bets.TryGetValue(account, out mine))
            {
                mine = new long[DoorNames.Length];
                bets[account] = mine;
            }
            mine[door] += cash;
            account.Cash -= cash;
            Send(Wire.Push("BSF2")
                .Put(BSF_ParameterCode.Nickname, Name(account))
                .Put(BSF_ParameterCode.SlotId, door)
                .Put(BSF_ParameterCode.CashBet, cash)
                .Put(BSF_ParameterCode.CurrentCash, account.Cash)
                .Put(BSF_ParameterCode.TotalBet, Totals()[door]));
            return Wire.Ok();
        }

        private JObject Rounds(Session session, JObject request)
        {
            return Wire.Ok().Put(BSF_ParameterCode.Histories, results);
        }

        private JObject History(Session session, JObject request)
        {
            return Wire.Ok().Put(BSF_ParameterCode.Histories, histories.Of(session.Account));
        }

        private JObject Chat(Session session, JObject request)
        {
            string message = request.Text(BSF_ParameterCode.Message);
            if (!table.ContainsKey(session) || message.Length == 0)
            {
                return Wire.Error("Dữ liệu không hợp lệ.");
            }
            Send(Wire.Push("CHD9").Put(BSF_ParameterCode.Nickname, Name(session.Account)).Put(BSF_ParameterCode.Message, message));
            return Wire.Ok();
        }

        /// <summary>
        /// Lets go of the players whose connection or login ended.
        /// </summary>
        private void Prune()
        {
            Session[] open = server.Sessions;
            foreach (KeyValuePair<Session, Account> gone in table.Where(p => p.Key.Account != p.Value || !open.Contains(p.Key)).ToArray())
            {
                table.Remove(gone.Key);
                Seat(null, gone.Value, -1);
            }
        }

        /// <summary>
        /// Moves on to the next phase when this one is over.
        /// </summary>
        private void Tick(object unused)
        {
            lock (server.Sync)
            {
                Prune();
                if (RemainTime() > 0)
                {
                    return;
                }
                phaseStart = DateTime.UtcNow;
                state = (byte)(state % 5 + 1);
                if (state == 1)
                {
                    round++;
                    bets.Clear();
                    dice = new byte[0];
                }
                Send(Wire.Push("BSF5").Put(BSF_ParameterCode.GameState, state).Put(BSF_ParameterCode.RemainTime, Seconds[state]));
                if (state == 3)
                {
                    dice = new[] { Die(), Die(), Die() };
                    Send(Wire.Push("BSF4").Put(BSF_ParameterCode.Dices, dice));
                }
                else if (state == 4)
                {
                    // The round joins the past results once it has settled.
                    results.Insert(0, dice);
                    if (results.Count > Kept)
                    {
                        results.RemoveAt(Kept);
                    }
                    Settle();
                }
            }
        }

        private static byte Die()
        {
            return (byte)Random.Shared.Next(1, 7);
        }

        /// <summary>
        /// Pays the bets on the winning door and tells the table who won and lost what.
        /// </summary>
        private void Settle()
        {
            byte win = Door(dice);
            List<PlayerWinLose> paid = new List<PlayerWinLose>();
            List<PlayerWinLose> players = new List<PlayerWinLose>();
            foreach (KeyValuePair<Account, long[]> bet in bets)
            {
                Account account = bet.Key;
                long payout = bet.Value[win] * 2;
                account.Cash += payout;
                histories.Add(account, new BSFHistoryByUser { GameSession = round, WinCash = payout, CashBets = bet.Value, Dices = dice });
                if (payout > 0)
                {
                    paid.Add(new PlayerWinLose { Nickname = Name(account), CurrentCash = account.Cash, WinLoseCash = payout });
                    server.Tops.Add(GameId, account, bet.Value[win], payout, DoorNames[win]);
                }
                players.Add(new PlayerWinLose { Nickname = Name(account), CurrentCash = account.Cash, WinLoseCash = payout - bet.Value.Sum() });
            }
            Send(Wire.Push("BSF3")
                .Put(BSF_ParameterCode.WinSlots, new[] { win })
                .Put(BSF_ParameterCode.LoseSlots, new[] { (byte)(1 - win) })
                .Put(BSF_ParameterCode.MoneyPaySlots, new[] { new SlotPayCash { SlotId = win, Players = paid.ToArray() } })
                .Put(BSF_ParameterCode.Players, players.ToArray()));
        }
    }
}
