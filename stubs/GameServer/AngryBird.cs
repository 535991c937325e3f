// Part of the stand-in of the game's server: SLT2 and SLT3, the AngryBird slot (SLOT3). A spin draws
// a 3x3 grid of symbols 0 to 6 and a 2x3 grid of symbols 0 to 3. Each of the 27 lines across the 3x3
// grid (line i takes row i / 3^c % 3 of column c) that shows one symbol three times pays; three
// jackpot symbols (0) win the jackpot. Each row of the 2x3 grid whose two symbols match adds one to
// the lines' multiplier. SLT3 is the player's history.
using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol.Protocol;
using GameProtocol.SLT;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class AngryBird
    {
        public const string GameId = "SLOT3";

        public const int LineCount = 27;

        private static readonly int[] Weights = { 1, 2, 3, 4, 5, 6, 7 };

        private static readonly int[] SubWeights = { 1, 2, 3, 4 };

        /// <summary>
        /// What a line of each symbol 1 to 6 pays, in tenths of the stake.
        /// </summary>
        private static readonly long[] Pays = { 0, 50, 20, 10, 5, 3, 2 };

        /// <summary>
        /// Draw the grids of a spin, [column][row].
        /// </summary>
        public static Func<byte[][]> Draw = () => Slots.Draw(3, 3, Weights);

        public static Func<byte[][]> DrawSub = () => Slots.Draw(2, 3, SubWeights);

        private readonly Histories<Slot3History> histories = new Histories<Slot3History>();
        private long lastSession;

        public static void Register(Server server)
        {
            AngryBird game = new AngryBird();
            server.Register("SLT2", game.Spin, true);
            server.Register("SLT3", game.History, true);
        }

        /// <summary>
        /// The row a line takes in a column.
        /// </summary>
        public static int Row(int line, int column)
        {
            for (; column > 0; column--)
            {
                line /= 3;
            }
            return line % 3;
        }

        /// <summary>
        /// The winning lines, the win and its kind (WinType as BigType: 0 normal, 1 big, 2 mega,
        /// 3 jackpot) of the grids at a stake.
        /// </summary>
        public static SLT2_Response Pay(byte[][] grid, byte[][] sub, long stake, Func<long> takeJackpot)
        {
            SLT2_Response result = new SLT2_Response { MainSlots = grid, SubSlots = sub };
            List<byte> lines = new List<byte>();
            long paid = 0;
            for (int line = 0; line < LineCount; line++)
            {
                byte symbol = grid[0][Row(line, 0)];
                if (grid[1][Row(line, 1)] != symbol || grid[2][Row(line, 2)] != symbol)
                {
                    continue;
                }
                lines.Add((byte)line);
                if (symbol > 0)
                {
                    paid += Pays[symbol] * stake / 10;
                }
                else if (result.WinType == 0)
                {
                    result.WinCash = takeJackpot();
                    result.WinType = 3;
                }
            }
            result.WinLines = lines.ToArray();
            result.WinCash += paid * (1 + Enumerable.Range(0, 3).Count(r => sub[0][r] == sub[1][r]));
            if (result.WinType == 0)
            {
                result.WinType = Slots.BigType(result.WinCash, stake);
            }
            return result;
        }

        private JObject Spin(Session session, JObject request)
        {
            Account account = session.Account;
            Server server = session.Server;
            long stake = request.Get<long>(SLT_ParameterCode.Blind);
            if (Array.IndexOf(Games.Stakes, stake) < 0)
            {
                return Wire.Error("Mức cược không hợp lệ, vui lòng thử lại.");
            }
            if (account.Cash < stake)
            {
                return Wire.Error(ReturnCode.OUT_OF_MONEY, "Số dư không đủ, vui lòng nạp thêm.");
            }
            account.Cash -= stake;
            server.Jackpots.Add(GameId, stake, stake / Slots.JackpotShare);
            SLT2_Response result = Pay(Draw(), DrawSub(), stake, () => server.Jackpots.Take(GameId, stake));
            account.Cash += result.WinCash;
            histories.Add(account, new Slot3History
            {
                GameSession = ++lastSession,
                CreateTime = Histories.Now(),
                Blind = (int)stake,
                WinCash = result.WinCash,
                Slot = result.MainSlots,
                Combo = result.SubSlots,
            });
            if (result.WinCash > 0)
            {
                server.Tops.Add(GameId, account, stake, result.WinCash, Slots.Kinds[result.WinType]);
            }
            return Wire.Ok()
                .Put(SLT_ParameterCode.MainSlots, result.MainSlots)
                .Put(SLT_ParameterCode.SubSlots, result.SubSlots)
                .Put(SLT_ParameterCode.WinLines, result.WinLines)
                .Put(SLT_ParameterCode.WinType, result.WinType)
                .Put(SLT_ParameterCode.WinCash, result.WinCash)
                .Put(SLT_ParameterCode.CurrentCash, account.Cash);
        }

        private JObject History(Session session, JObject request)
        {
            return Wire.Ok().Put(SLT_ParameterCode.Histories, histories.Of(session.Account));
        }
    }
}
