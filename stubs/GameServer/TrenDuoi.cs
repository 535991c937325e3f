// Part of the stand-in of the game's server: MBS, Tren Duoi, one round shared by every player.
// BettingSeconds of betting (state 0), then three dice are thrown (11 or more is up), the bets are
// settled, the winners get the MBS0 push, and the result shows for ResultSeconds (state 1) before a
// new round. MBS1 is the round's state, MBS2 a bet, MBS3 the player's history, MBS4 the last
// rounds' dice.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GameProtocol.MBS;
using GameProtocol.Protocol;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class TrenDuoi
    {
        public const string GameId = "MINI_TAIXIU";

        /// <summary>
        /// 1 bets up (Trên), 0 down (Dưới), as MBS2_Request.Slot.
        /// </summary>
        public const byte Up = 1;

        /// <summary>
        /// The lengths of the phases, read by the timer as it runs.
        /// </summary>
        public static int BettingSeconds = 30;

        public static int ResultSeconds = 12;

        /// <summary>
        /// How many rounds' dice are kept for MBS1 and MBS4.
        /// </summary>
        private const int Kept = 100;

        private readonly Server server;
        private readonly Dictionary<Account, BigSmallHistory> bets = new Dictionary<Account, BigSmallHistory>();
        private readonly List<byte[]> results = new List<byte[]>();
        private readonly Histories<BigSmallHistory> histories = new Histories<BigSmallHistory>();
        private readonly Timer timer;
        private long session = 1;
        private int state;
        private DateTime phaseStart = DateTime.UtcNow;
        private byte[] dice = new byte[3];

        private TrenDuoi(Server server)
        {
            this.server = server;
            timer = new Timer(Tick, null, 250, 250);
        }

        public static void Register(Server server)
        {
            TrenDuoi game = new TrenDuoi(server);
            server.Register("MBS1", game.State, true);
            server.Register("MBS2", game.Bet, true);
            server.Register("MBS3", game.History, true);
            server.Register("MBS4", game.Statistics, true);
        }

        /// <summary>
        /// The side three dice fall on: up (1) from 11, down (0) to 10.
        /// </summary>
        public static byte Side(byte[] dice)
        {
            return (byte)(dice.Sum(d => d) >= 11 ? Up : 0);
        }

        /// <summary>
        /// What a winning bet gets back: the stake and as much again, less 2% of that.
        /// </summary>
        public static long Payout(long stake)
        {
            return stake + stake * 98 / 100;
        }

        private int RemainTime()
        {
            int length = state == 0 ? BettingSeconds : ResultSeconds;
            return Math.Max(0, (int)Math.Ceiling(length - (DateTime.UtcNow - phaseStart).TotalSeconds));
        }

        private JObject State(Session session, JObject request)
        {
            BigSmallHistory mine;
            bets.TryGetValue(session.Account, out mine);
            return Wire.Ok()
                .Put(MBS_ParameterCode.GameSession, this.session)
                .Put(MBS_ParameterCode.GameState, state)
                .Put(MBS_ParameterCode.RemainTime, RemainTime())
                .Put(MBS_ParameterCode.Dices, dice)
                .Put(MBS_ParameterCode.Histories, results.Select(Side).ToArray())
                .Put(MBS_ParameterCode.BigMoney, bets.Values.Where(b => b.Slot == Up).Sum(b => b.CashBet))
                .Put(MBS_ParameterCode.BigCount, bets.Values.Count(b => b.Slot == Up))
                .Put(MBS_ParameterCode.SmallMoney, bets.Values.Where(b => b.Slot != Up).Sum(b => b.CashBet))
                .Put(MBS_ParameterCode.SmallCount, bets.Values.Count(b => b.Slot != Up))
                .Put(MBS_ParameterCode.BigBet, mine != null && mine.Slot == Up ? mine.CashBet : 0)
                .Put(MBS_ParameterCode.SmallBet, mine != null && mine.Slot != Up ? mine.CashBet : 0);
        }

        /// <summary>
        /// Bets add up on one side a round.
        /// </summary>
        private JObject Bet(Session session, JObject request)
        {
            Account account = session.Account;
            byte slot = request.Get<byte>(MBS_ParameterCode.Slot);
            long cash = request.Get<long>(MBS_ParameterCode.CashBet);
            BigSmallHistory bet;
            bets.TryGetValue(account, out bet);
            if (state != 0)
            {
                return Wire.Error("Đã hết thời gian đặt cược, vui lòng chờ phiên sau.");
            }
            if (slot > Up || cash <= 0)
            {
                return Wire.Error("Dữ liệu không hợp lệ.");
            }
            if (bet != null && bet.Slot != slot)
            {
                return Wire.Error("Bạn chỉ được đặt một cửa trong phiên.");
            }
            if (account.Cash < cash)
            {
                return Wire.Error(ReturnCode.OUT_OF_MONEY, "Số dư không đủ, vui lòng nạp thêm.");
            }
            if (bet == null)
            {
                bet = new BigSmallHistory { GameSession = this.session, Slot = slot };
                bets[account] = bet;
            }
            bet.CashBet += cash;
            account.Cash -= cash;
            return Wire.Ok().Put(MBS_ParameterCode.CurrentCash, account.Cash);
        }

        private JObject History(Session session, JObject request)
        {
            return Wire.Ok().Put(MBS_ParameterCode.Histories, histories.Of(session.Account));
        }

        private JObject Statistics(Session session, JObject request)
        {
            return Wire.Ok().Put(MBS_ParameterCode.Histories, results);
        }

        private void Tick(object unused)
        {
            lock (server.Sync)
            {
                if (RemainTime() > 0)
                {
                    return;
                }
                phaseStart = DateTime.UtcNow;
                if (state == 0)
                {
                    state = 1;
                    Settle();
                }
                else
                {
                    state = 0;
                    session++;
                    bets.Clear();
                    dice = new byte[3];
                }
            }
        }

        /// <summary>
        /// Throws the dice and pays the winners.
        /// </summary>
        private void Settle()
        {
            for (int i = 0; i < dice.Length; i++)
            {
                dice[i] = (byte)Random.Shared.Next(1, 7);
            }
            results.Insert(0, dice);
            if (results.Count > Kept)
            {
                results.RemoveAt(Kept);
            }
            foreach (KeyValuePair<Account, BigSmallHistory> bet in bets)
            {
                Account account = bet.Key;
                bet.Value.CreateTime = Histories.Now();
                bet.Value.Dices = dice;
                bet.Value.WinCash = bet.Value.Slot == Side(dice) ? Payout(bet.Value.CashBet) : 0;
                histories.Add(account, bet.Value);
                if (bet.Value.WinCash == 0)
                {
                    continue;
                }
                account.Cash += bet.Value.WinCash;
                server.Tops.Add(GameId, account, bet.Value.CashBet, bet.Value.WinCash, bet.Value.Slot == Up ? "Trên" : "Dưới");
                if (account.Session != null)
                {
                    account.Session.Send(Wire.Push("MBS0")
                        .Put(MBS_ParameterCode.WinCash, bet.Value.WinCash)
                        .Put(MBS_ParameterCode.CurrentCash, account.Cash));
                }
            }
        }
    }
}
