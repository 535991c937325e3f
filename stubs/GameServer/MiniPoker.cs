// Part of the stand-in of the game's server: MPK, Mini Poker. A spin (MPK2) deals five cards from a
// shuffled deck, ranks the hand and pays by rank and stake; MPK3 is the player's history.
using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol.MPK;
using GameProtocol.Protocol;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class MiniPoker
    {
        public const string GameId = "MINI_POKER";

        /// <summary>
        /// What ranks 0 to 9 pay, in stakes; rank 10 pays the jackpot of the stake.
        /// </summary>
        public static readonly long[] Pays = { 0, 1, 3, 8, 13, 20, 50, 150, 1000, 2000 };

        /// <summary>
        /// The hands by rank, as the hall of fame describes a win.
        /// </summary>
        private static readonly string[] Names =
        {
            "Mậu thầu", "Một đôi", "Hai đôi", "Sám cô", "Sảnh", "Thùng", "Cù lũ", "Tứ quý", "Thùng phá sảnh",
            "Thùng phá sảnh A-5", "Nổ hũ",
        };

        private readonly Histories<PokerHistory> histories = new Histories<PokerHistory>();
        private long lastSession;

        public static void Register(Server server)
        {
            MiniPoker game = new MiniPoker();
            server.Register("MPK2", game.Spin, true);
            server.Register("MPK3", game.History, true);
        }

        /// <summary>
        /// The rank of five cards as MiniPokerWinEffect names them: 0 high card up to 7 four of a
        /// kind; a straight flush is 8, A-2-3-4-5 of a suit 9 and 10-J-Q-K-A of a suit 10.
        /// </summary>
        public static byte Rank(byte[] cards)
        {
            int[] ranks = cards.Select(c => Cards.Rank(c)).OrderBy(r => r).ToArray();
            int[] counts = ranks.GroupBy(r => r).Select(g => g.Count()).OrderByDescending(n => n).ToArray();
            bool flush = cards.All(c => c % 10 == cards[0] % 10);
            bool wheel = ranks.SequenceEqual(new[] { 2, 3, 4, 5, Cards.Ace });
            bool straight = wheel || counts.Length == 5 && ranks[4] - ranks[0] == 4;
            if (straight && flush)
            {
                return (byte)(ranks[0] == 10 ? 10 : wheel ? 9 : 8);
            }
            if (counts[0] == 4)
            {
                return 7;
            }
            if (counts[0] == 3)
            {
                return (byte)(counts[1] == 2 ? 6 : 3);
            }
            if (flush)
            {
                return 5;
            }
            if (straight)
            {
                return 4;
            }
            return (byte)(counts[0] < 2 ? 0 : counts[1] == 2 ? 2 : 1);
        }

        private JObject Spin(Session session, JObject request)
        {
            long stake = request.Get<long>(MPK_ParameterCode.Blind);
            Account account = session.Account;
            if (Array.IndexOf(Games.Stakes, stake) < 0)
            {
                return Wire.Error("Mức cược không hợp lệ, vui lòng thử lại.");
            }
            if (account.Cash < stake)
            {
                return Wire.Error(ReturnCode.OUT_OF_MONEY, "Số dư không đủ, vui lòng nạp thêm.");
            }
            Server server = session.Server;
            server.Jackpots.Add(GameId, stake, stake / 100);
            byte[] cards = Cards.Shuffled().Take(5).ToArray();
            byte rank = Rank(cards);
            long win = rank == 10 ? server.Jackpots.Take(GameId, stake) : stake * Pays[rank];
            account.Cash += win - stake;
            if (win > 0)
            {
                server.Tops.Add(GameId, account, stake, win, Names[rank]);
            }
            histories.Add(account, new PokerHistory { GameSession = ++lastSession, CreateTime = Histories.Now(), Blind = stake, WinCash = win, Cards = cards });
            return Wire.Ok()
                .Put(MPK_ParameterCode.Cards, cards)
                .Put(MPK_ParameterCode.Rank, rank)
                .Put(MPK_ParameterCode.WinCash, win)
                .Put(MPK_ParameterCode.CurrentCash, account.Cash);
        }

        private JObject History(Session session, JObject request)
        {
            return Wire.Ok().Put(MPK_ParameterCode.Histories, histories.Of(session.Account));
        }
    }
}
