// Part of the stand-in of the game's server: SLF, the Pokemon slot (SLOT5). A spin (SLF2) draws a
// 5x3 grid of symbols 1 to 7 and pays each line sent whose reels from the left show one symbol three
// times or more; SLF3 is the player's history.
using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol.Protocol;
using GameProtocol.SLF;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Pokemon
    {
        public const string GameId = "SLOT5";

        /// <summary>
        /// The 20 lines, ids 1 to 20: the row of each reel, as the client draws them.
        /// </summary>
        public static readonly byte[][] Lines =
        {
            new byte[] { 1, 1, 1, 1, 1 }, new byte[] { 0, 0, 0, 0, 0 }, new byte[] { 2, 2, 2, 2, 2 }, new byte[] { 1, 1, 0, 1, 1 },
            new byte[] { 1, 1, 2, 1, 1 }, new byte[] { 0, 0, 1, 0, 0 }, new byte[] { 2, 2, 1, 2, 2 }, new byte[] { 0, 2, 0, 2, 0 },
            new byte[] { 2, 0, 2, 0, 2 }, new byte[] { 1, 0, 2, 0, 1 }, new byte[] { 2, 1, 0, 1, 2 }, new byte[] { 0, 1, 2, 1, 0 },
            new byte[] { 1, 2, 1, 0, 1 }, new byte[] { 1, 0, 1, 2, 1 }, new byte[] { 2, 1, 1, 1, 2 }, new byte[] { 0, 1, 1, 1, 0 },
            new byte[] { 1, 2, 2, 2, 1 }, new byte[] { 1, 0, 0, 0, 1 }, new byte[] { 2, 2, 1, 0, 0 }, new byte[] { 0, 0, 1, 2, 2 },
        };

        public const byte JackpotSymbol = 1;
        public const byte BonusSymbol = 2;
        public const byte FreeSpinSymbol = 3;

        /// <summary>
        /// How often each symbol 1 to 7 comes up on a cell.
        /// </summary>
        private static readonly int[] Weights = { 0, 1, 2, 2, 3, 4, 5, 6 };

        /// <summary>
        /// What three, four and five of a symbol pay, in stakes; five jackpot symbols win the
        /// jackpot, the bonus and free-spin symbols pay in picks and spins.
        /// </summary>
        private static readonly long[][] Pays =
        {
            null, new long[] { 50, 250, 0 }, null, null, new long[] { 25, 100, 500 }, new long[] { 15, 50, 250 },
            new long[] { 10, 25, 100 }, new long[] { 5, 15, 50 },
        };

        /// <summary>
        /// The values of the bonus game's balls, in stakes.
        /// </summary>
        private static readonly long[] Picks = { 1, 2, 5, 10, 20 };

        /// <summary>
        /// Draws the grid of a spin, [reel][row].
        /// </summary>
        public static Func<byte[][]> Draw = () => Slots.Draw(5, 3, Weights);

        private readonly Histories<Slot5History> histories = new Histories<Slot5History>();
        private readonly Dictionary<Account, int> freeSpins = new Dictionary<Account, int>();
        private long lastSession;

        public static void Register(Server server)
        {
            Pokemon game = new Pokemon();
            server.Register("SLF2", game.Spin, true);
            server.Register("SLF3", game.History, true);
        }

        /// <summary>
        /// Pays a grid on the lines (ids 1 to 20) at a stake a line: the winning lines, the bonus
        /// values (a pick for each symbol past two), the free spins (one for each symbol) and the
        /// win, with the jackpot when five jackpot symbols line up.
        /// </summary>
        public static SLF2_Response Pay(byte[][] grid, byte[] lines, long stake, Func<long> takeJackpot)
        {
            SLF2_Response result = new SLF2_Response { MainSlots = grid };
            List<Slot5WinLine> wins = new List<Slot5WinLine>();
            List<long> bonus = new List<long>();
            int free = 0;
            foreach (byte id in lines)
            {
                byte[] rows = Lines[id - 1];
                byte symbol = grid[0][rows[0]];
                int count = 1;
                while (count < rows.Length && grid[count][rows[count]] == symbol)
                {
                    count++;
                }
                if (count < 3)
                {
                    continue;
                }
                Slot5WinLine win = new Slot5WinLine { Index = id, Icon = symbol };
                if (symbol == BonusSymbol)
                {
                    for (int i = 2; i < count; i++)
                    {
                        bonus.Add(Picks[Random.Shared.Next(Picks.Length)] * stake);
                    }
                }
                else if (symbol == FreeSpinSymbol)
                {
                    free += count;
                }
                else if (symbol == JackpotSymbol && count == 5 && result.BigType == 0)
                {
                    win.WinCash = takeJackpot();
                    result.BigType = 3;
                }
                else if (symbol != JackpotSymbol || count < 5)
                {
                    win.WinCash = Pays[symbol][count - 3] * stake;
                }
                wins.Add(win);
            }
            result.WinLines = wins.ToArray();
            result.Bonus = bonus.ToArray();
            result.FreeSpin = (byte)Math.Min(free, byte.MaxValue);
            result.WinCash = wins.Sum(w => w.WinCash) + bonus.Sum();
            if (result.BigType == 0)
            {
                result.BigType = Slots.BigType(result.WinCash, stake * lines.Length);
            }
            return result;
        }

        /// <summary>
        /// A spin won in free spins costs nothing; otherwise it costs the stake on every line, a
        /// share of which goes to the jackpot.
        /// </summary>
        private JObject Spin(Session session, JObject request)
        {
            Account account = session.Account;
            Server server = session.Server;
            long stake = request.Get<long>(SLF_ParameterCode.Blind);
            int[] ids = (request.Get<int[]>(SLF_ParameterCode.Lines) ?? new int[0]).Distinct().ToArray();
            if (Array.IndexOf(Games.Stakes, stake) < 0 || ids.Length == 0 || ids.Any(l => l < 1 || l > Lines.Length))
            {
                return Wire.Error("Dữ liệu không hợp lệ.");
            }
            byte[] lines = ids.Select(l => (byte)l).ToArray();
            long bet = stake * lines.Length;
            int free;
            freeSpins.TryGetValue(account, out free);
            if (free == 0 && account.Cash < bet)
            {
                return Wire.Error(ReturnCode.OUT_OF_MONEY, "Số dư không đủ, vui lòng nạp thêm.");
            }
            if (free > 0)
            {
                free--;
            }
            else
            {
                account.Cash -= bet;
                server.Jackpots.Add(GameId, stake, bet / Slots.JackpotShare);
            }
            SLF2_Response result = Pay(Draw(), lines, stake, () => server.Jackpots.Take(GameId, stake));
            freeSpins[account] = free + result.FreeSpin;
            account.Cash += result.WinCash;
            histories.Add(account, new Slot5History
            {
                GameSession = ++lastSession,
                CreateTime = Histories.Now(),
                Blind = stake,
                TotalBet = bet,
                WinCash = result.WinCash,
                WinLines = result.WinLines.Select(w => w.Index).ToArray(),
                Slot = result.MainSlots,
            });
            if (result.WinCash > 0)
            {
                server.Tops.Add(GameId, account, stake, result.WinCash, Slots.Kinds[result.BigType]);
            }
            return Wire.Ok()
                .Put(SLF_ParameterCode.MainSlots, result.MainSlots)
                .Put(SLF_ParameterCode.WinLines, result.WinLines)
                .Put(SLF_ParameterCode.WinCash, result.WinCash)
                .Put(SLF_ParameterCode.BigType, result.BigType)
                .Put(SLF_ParameterCode.FreeSpin, result.FreeSpin)
                .Put(SLF_ParameterCode.Bonus, result.Bonus)
                .Put(SLF_ParameterCode.Jackpot, server.Jackpots.Get(GameId, stake))
                .Put(SLF_ParameterCode.CurrentCash, account.Cash);
        }

        private JObject History(Session session, JObject request)
        {
            return Wire.Ok().Put(SLF_ParameterCode.Histories, histories.Of(session.Account));
        }
    }
}
