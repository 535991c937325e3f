// Part of the stand-in of the game's server: HOL, Cao Thap (higher or lower). Each player has at
// most one round: a deck, the cards dealt, the pot and the aces collected. HOL1 deals the first card
// at a stake, HOL2 guesses higher or lower or takes the pot, HOL0 gives back a round left open and
// HOL3 is the player's history. A round left without a move for RoundSeconds is closed by the
// server, which pays the pot and sends the HOL5 push.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GameProtocol.HOL;
using GameProtocol.Protocol;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class CaoThap
    {
        public const string GameId = "CAO_THAP";

        /// <summary>
        /// The third ace of a round wins the jackpot.
        /// </summary>
        public const int JackpotAces = 3;

        /// <summary>
        /// How long a round waits for a move; read by the timer as it runs.
        /// </summary>
        public static int RoundSeconds = 120;

        private readonly Server server;
        private readonly Dictionary<Account, Round> rounds = new Dictionary<Account, Round>();
        private readonly Dictionary<Account, long> lastStakes = new Dictionary<Account, long>();
        private readonly Histories<HighLowHistory> histories = new Histories<HighLowHistory>();
        private readonly Timer timer;
        private long lastSession;

        private CaoThap(Server server)
        {
            this.server = server;
            timer = new Timer(CloseIdleRounds, null, 250, 250);
        }

        public static void Register(Server server)
        {
            CaoThap game = new CaoThap(server);
            server.Register("HOL0", game.Resume, true);
            server.Register("HOL1", game.Start, true);
            server.Register("HOL2", game.Choose, true);
            server.Register("HOL3", game.History, true);
        }

        /// <summary>
        /// What a right guess makes of the pot: the pot times the cards left over the cards that
        /// win (a card of the same rank loses); 0 when no card can win.
        /// </summary>
        public static long Payout(long pot, List<byte> deck, byte card, bool higher)
        {
            int rank = Cards.Rank(card);
            int wins = deck.Count(c => higher ? Cards.Rank(c) > rank : Cards.Rank(c) < rank);
            return wins == 0 ? 0 : pot * deck.Count / wins;
        }

        private JObject Resume(Session session, JObject request)
        {
            Round round;
            if (rounds.TryGetValue(session.Account, out round))
            {
                return round.Put(Wire.Ok()).Put(HOL_ParameterCode.Blind, round.Stake);
            }
            long stake;
            lastStakes.TryGetValue(session.Account, out stake);
            return Wire.Ok()
                .Put(HOL_ParameterCode.Blind, stake)
                .Put(HOL_ParameterCode.CurrentCard, 0)
                .Put(HOL_ParameterCode.CardHistories, new byte[0])
                .Put(HOL_ParameterCode.RemainTime, 0);
        }

        private JObject Start(Session session, JObject request)
        {
            Account account = session.Account;
            long stake = request.Get<long>(HOL_ParameterCode.Blind);
            if (rounds.ContainsKey(account))
            {
                return Wire.Error("Bạn đang có một ván chưa kết thúc.");
            }
            if (Array.IndexOf(Games.Stakes, stake) < 0)
            {
                return Wire.Error("Mức cược không hợp lệ, vui lòng thử lại.");
            }
            if (account.Cash < stake)
            {
                return Wire.Error(ReturnCode.OUT_OF_MONEY, "Số dư không đủ, vui lòng nạp thêm.");
            }
            account.Cash -= stake;
            server.Jackpots.Add(GameId, stake, stake / 100);
            lastStakes[account] = stake;
            Round round = new Round { Session = ++lastSession, Stake = stake, Pot = stake };
            round.Add(Cards.Deal(round.Deck));
            rounds[account] = round;
            return round.Put(Wire.Ok()).Put(HOL_ParameterCode.CurrentCash, account.Cash);
        }

        private JObject Choose(Session session, JObject request)
        {
            Account account = session.Account;
            byte choice = request.Get<byte>(HOL_ParameterCode.Choose);
            Round round;
            if (!rounds.TryGetValue(account, out round))
            {
                return Wire.Error("Bạn chưa bắt đầu ván nào.");
            }
            if (choice == 0)
            {
                if (round.Dealt.Count < 2)
                {
                    return Wire.Error("Hãy đoán ít nhất một lá trước khi ăn non.");
                }
                Close(account, round, round.Pot);
                return Wire.Ok()
                    .Put(HOL_ParameterCode.CurrentCard, 0)
                    .Put(HOL_ParameterCode.CurrentBlind, round.Pot)
                    .Put(HOL_ParameterCode.CurrentCash, account.Cash);
            }
            long pot = choice > 2 ? 0 : Payout(round.Pot, round.Deck, round.Card, choice == 2);
            if (pot == 0)
            {
                return Wire.Error("Lựa chọn không hợp lệ.");
            }
            byte card = Cards.Deal(round.Deck);
            bool right = choice == 2 ? Cards.Rank(card) > Cards.Rank(round.Card) : Cards.Rank(card) < Cards.Rank(round.Card);
            round.Add(card, right);
            round.Pot = right ? pot : 0;
            bool jackpot = right && round.Aces >= JackpotAces;
            if (jackpot)
            {
                round.Pot += server.Jackpots.Take(GameId, round.Stake);
            }
            if (!right || jackpot)
            {
                Close(account, round, round.Pot);
            }
            return round.Put(Wire.Ok())
                .Put(HOL_ParameterCode.IsContinue, right && !jackpot)
                .Put(HOL_ParameterCode.CurrentCash, account.Cash);
        }

        private JObject History(Session session, JObject request)
        {
            return Wire.Ok().Put(HOL_ParameterCode.Histories, histories.Of(session.Account));
        }

        /// <summary>
        /// Ends the round and pays win (0 for a lost round).
        /// </summary>
        private void Close(Account account, Round round, long win)
        {
            rounds.Remove(account);
            round.Closed = true;
            account.Cash += win;
            histories.Add(account, new HighLowHistory
            {
                GameSession = round.Session,
                CreateTime = Histories.Now(),
                Blind = round.Stake,
                WinCash = win,
                Cards = round.Dealt.ToArray(),
            });
            if (win > 0)
            {
                server.Tops.Add(GameId, account, round.Stake, win, round.Aces >= JackpotAces ? "Nổ hũ" : round.Dealt.Count + " lá");
            }
        }

        private void CloseIdleRounds(object state)
        {
            lock (server.Sync)
            {
                foreach (KeyValuePair<Account, Round> idle in rounds.Where(r => r.Value.RemainTime() <= 0).ToList())
                {
                    Close(idle.Key, idle.Value, idle.Value.Pot);
                    if (idle.Key.Session != null)
                    {
                        idle.Key.Session.Send(Wire.Push("HOL5")
                            .Put(HOL_ParameterCode.CurrentBlind, idle.Value.Pot)
                            .Put(HOL_ParameterCode.CurrentCash, idle.Key.Cash));
                    }
                }
            }
        }

        private class Round
        {
            public readonly List<byte> Deck = Cards.Shuffled();
            public readonly List<byte> Dealt = new List<byte>();
            public long Session;
            public long Stake;
            public long Pot;
            public int Aces;
            public bool Closed;
            public DateTime LastMove;

            public byte Card
            {
                get { return Dealt[Dealt.Count - 1]; }
            }

            /// <summary>
            /// An ace counts toward the jackpot unless it was a wrong guess.
            /// </summary>
            public void Add(byte card, bool right = true)
            {
                Dealt.Add(card);
                Aces += right && Cards.Rank(card) == Cards.Ace ? 1 : 0;
                LastMove = DateTime.UtcNow;
            }

            public int RemainTime()
            {
                return (int)Math.Ceiling(RoundSeconds - (DateTime.UtcNow - LastMove).TotalSeconds);
            }

            /// <summary>
            /// Puts the round's state as HOL0, HOL1 and HOL2 answer it; a closed round offers no
            /// guess and no time.
            /// </summary>
            public JObject Put(JObject message)
            {
                return message
                    .Put(HOL_ParameterCode.CurrentCard, Card)
                    .Put(HOL_ParameterCode.CardHistories, Dealt.ToArray())
                    .Put(HOL_ParameterCode.JackpotCards, (byte)Aces)
                    .Put(HOL_ParameterCode.CurrentBlind, Pot)
                    .Put(HOL_ParameterCode.HighCash, Closed ? 0 : Payout(Pot, Deck, Card, true))
                    .Put(HOL_ParameterCode.LowCash, Closed ? 0 : Payout(Pot, Deck, Card, false))
                    .Put(HOL_ParameterCode.RemainTime, Closed ? 0 : RemainTime());
            }
        }
    }
}
