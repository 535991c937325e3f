/*
 * Simulates one spin of a five-reel, three-row slot locally and packs the outcome into an
 * SLF2_Response. GetResult draws a random grid from GenRell, reads the symbols along each
 * requested payline, and lets GetStatus find a symbol that appears at least three times on that
 * line. The line is then priced from the payout table, the bonus factors, free spins or the
 * jackpot. Bonus amounts are summed after all lines, and the big-win tier comes from total win
 * against total bet unless a jackpot was hit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol.SLF;
using UnityEngine;

namespace BrareVo.Pokemon
{
    public class PokemonSpinDemo
    {
        private static PokemonSpinDemo instance;
        /// <summary>
        /// Symbol pool each reel draws from, where repeats act as weights: of 18 entries symbol 1
        /// fills 7, symbol 5 fills 4, symbol 4 fills 3, and symbols 2, 3, 6 and 7 one each.
        /// </summary>
        public readonly List<byte> Items = new List<byte> { 1,1,1,1,1,1,1,2,3,4,4,4,5,5,5,5,6,7 };
        public Dictionary<byte, byte[]> Lines = new Dictionary<byte, byte[]>()
        {
            { 1, new byte[]{ 1,1,1,1,1 } },
            { 2, new byte[]{ 0,0,0,0,0 } },
            { 3, new byte[]{ 2,2,2,2,2 } },
            { 4, new byte[]{ 1,1,0,1,1 } },
            { 5, new byte[]{ 1,1,2,1,1 } },
            { 6, new byte[]{ 0,0,1,0,0 } },
            { 7, new byte[]{ 2,2,1,2,2 } },
            { 8, new byte[]{ 0,2,0,2,0 } },
            { 9, new byte[]{ 2,0,2,0,2 } },
            { 10, new byte[]{ 1,0,2,0,1 } },
            { 11, new byte[]{ 2,1,0,1,2 } },
            { 12, new byte[]{ 0,1,2,1,0 } },
            { 13, new byte[]{ 1,2,1,0,1 } },
            { 14, new byte[]{ 1,0,1,2,1 } },
            { 15, new byte[]{ 2,1,1,1,2 } },
            { 16, new byte[]{ 0,1,1,1,0 } },
            { 17, new byte[]{ 1,2,2,2,1 } },
            { 18, new byte[]{ 1,0,0,0,1 } },
            { 19, new byte[]{ 2,2,1,0,0 } },
            { 20, new byte[]{ 0,0,1,2,2 } }
        };

        /// <summary>
        /// Payout multipliers per symbol and match count, times the blind; symbol 3 pays free spins
        /// instead, symbol 1 with five matches pays the jackpot, and symbol 2 uses only its
        /// five-match entry.
        /// </summary>
        public Dictionary<byte, Dictionary<int, int>> WinFactorItems = new Dictionary<byte, Dictionary<int, int>>()
        {
            {1, new Dictionary<int, int>{ { 3, 5}, {4, 30}, { 5, 0} } },
            {2, new Dictionary<int, int>{ { 3, 10}, {4, 20}, { 5, 8000} } },
            {3, new Dictionary<int, int>{ { 3, 1}, {4, 5}, { 5, 10} } },
            {4, new Dictionary<int, int>{ { 3, 4}, {4, 20}, { 5, 500} } },
            {5, new Dictionary<int, int>{ { 3, 3}, {4, 15}, { 5, 200} } },
            {6, new Dictionary<int, int>{ { 3, 2}, {4, 10}, { 5, 75} } },
            {7, new Dictionary<int, int>{ { 3, 0}, {4, 6}, { 5, 30} } },
        };

        /// <summary>
        /// Bonus multipliers drawn without repeats on a symbol-2 win: two of them for three
        /// matches, all five for four.
        /// </summary>
        public int[] BonusFactors = new int[] { 1, 2, 5, 10, 20 };

        public PokemonSpinDemo() { }

        public static PokemonSpinDemo GetInstance()
        {
            if (instance == null)
                instance = new PokemonSpinDemo();

            return instance;
        }

        public byte[][] GenRell()
        {
            byte[][] results = new byte[5][];
            for (byte i = 0; i < 5; i++)
            {
                // Shuffles the pool by random GUID keys and keeps the first three as rows 0 to 2,
                // so a reel never reuses a pool entry; symbols 2, 3, 6 and 7 appear at most once
                // per reel, but symbol 1 can fill all three rows.
                results[i] = new List<byte>(Items.OrderBy(n => Guid.NewGuid())).Take(3).ToArray();
            }
            return results;
        }

        public SLF2_Response GetResult(long blind, byte[] requesLines)
        {
            // Jackpot prize is 5000 times the blind plus a random extra up to 1000 times the
            // blind, e.g. blind 10 gives 50,000 plus up to 10,000; the long bound picks the float
            // overload, so the extra is truncated back to a long.
            long cashJackpot = blind * 5000 + (long)UnityEngine.Random.Range(0, 1000 * blind);
            var result = new Result() { Bonus = new long[]{} };
            // Counts every requested id, including ones absent from Lines; an empty request makes
            // this zero, which GetBigWinType cannot divide by.
            long totalBet = blind * requesLines.Length;
            byte[][] machine = GenRell();
            List<long> bonus = new List<long>();
            foreach (byte lineType in requesLines)
            {
                if (!Lines.ContainsKey(lineType))
                    continue;

                byte[] pattern = Lines[lineType];
                byte[] slotLine = new byte[]{
                    machine[0][pattern[0]],
                    machine[1][pattern[1]],
                    machine[2][pattern[2]],
                    machine[3][pattern[3]],
                    machine[4][pattern[4]]
                };

                // MatchCount is 3 to 5; WinCash is filled below.
                var winline = GetStatus(slotLine, blind);
                if (winline.MatchCount > 0)
                {
                    if (winline.Icon == 1)
                    {
                        // icon 1 x5, win jackpot
                        if (winline.MatchCount == 5)
                        {
                            result.BigwinType = (byte)EBigwin.JACKPOT;
                            winline.WinCash = cashJackpot;
                        }
                        else
                        {
                            winline.WinCash = WinFactorItems[winline.Icon][winline.MatchCount] * blind;
                        }
                    }
                    // bonus
                    else if (winline.Icon == 2)
                    {
                        if (winline.MatchCount == 3)
                        {
                            // The drawn amounts go to the bonus list while winline.WinCash stays
                            // 0; e.g. blind 100 may add 500 and 2000.
                            bonus = bonus.Concat(BonusFactors.OrderBy(n => Guid.NewGuid()).Take(2).Select(c => c * blind).ToArray()).ToList();
                        }
                        else if (winline.MatchCount == 4)
                        {
                            bonus = bonus.Concat(BonusFactors.OrderBy(n => Guid.NewGuid()).Take(5).Select(c => c * blind).ToArray()).ToList();
                        }
                        else
                        {
                            winline.WinCash = WinFactorItems[winline.Icon][winline.MatchCount] * blind;
                        }
                    }
                    // freespin
                    else if (winline.Icon == 3)
                    {
                        result.FreeSpin += (byte)winline.MatchCount;
                    }
                    else
                    {
                        // Covers symbols 4 to 7; e.g. four 7s at blind 100 pay 6 × 100 = 600.
                        winline.WinCash = WinFactorItems[winline.Icon][winline.MatchCount] * blind;
                    }

                    // A line id sent twice is paid twice into WinCash, but Wins keeps one entry
                    // for it, so the response lists it once.
                    result.Wins[lineType] = winline;
                    result.WinCash += winline.WinCash;
                }
            }

            result.Bonus = bonus.ToArray();
            // Bonus amounts join the total before the tier is judged, so they can lift a spin into
            // BIGWIN or MEGA_WIN.
            result.WinCash += result.Bonus.Sum();

            // gen big win
            if(result.BigwinType != (byte)EBigwin.JACKPOT)
                result.BigwinType = GetBigWinType(totalBet, result.WinCash);

            result.Machine = machine;
            List<Slot5WinLine> winLines = new List<Slot5WinLine>();
            foreach (var item in result.Wins)
            {
                Slot5WinLine winline = new Slot5WinLine();
                winline.Index = item.Key;
                winline.WinCash = item.Value.WinCash;
                winline.Icon = item.Value.Icon;
                winLines.Add(winline);
            }

            return new SLF2_Response()
            {
                ErrorCode = 0,
                ErrorMsg = string.Empty,
                WinCash = result.WinCash,
                MainSlots = result.Machine,
                WinLines = winLines.ToArray(),
                Jackpot = result.Jackpot,
                Bonus = result.Bonus,
                BigType = result.BigwinType,
                FreeSpin = result.FreeSpin
            };
        }

        private Winline GetStatus(byte[] line, long blind)
        {
            // Counts each distinct symbol wherever it sits on the line, not only as a run from the
            // left; with five cells at most one symbol can reach three, so {4,1,4,2,4} yields
            // symbol 4 with three matches.
            var query =
                    from c in line
                    group c by c into g
                    where g.Count() >= 3
                    select g;

            if (query.Count() > 0)
            {
                var group = query.First();
                var icon = group.First();
                var matchCount = group.Count();
                // icon 7 x3 --> no win
                if((icon == 7 && matchCount == 3))
                    return new Winline(0, 0, 0);
                return new Winline(icon, 0, matchCount);
            }
            return new Winline(0, 0, 0);
        }

        /// <summary>
        /// Receives the total bet. Integer division truncates, e.g. bet
        /// 2,000 and win 5,999 give 2, which is NORMAL. The bet must be non-zero, since dividing by
        /// zero throws.
        /// </summary>
        private byte GetBigWinType(long totalBet, long winCash)
        {
            var winRatio = winCash / totalBet;
            // Bet 1,000 and win 6,000 give ratio 6, so MEGA_WIN; a ratio of exactly 5 gives only
            // BIGWIN, and exactly 2 stays NORMAL.
            if (winRatio > 5)
                return (byte)EBigwin.MEGA_WIN;

            if (winRatio > 2)
                return (byte)EBigwin.BIGWIN;

            return (byte)EBigwin.NORMAL;
        }

        /// <summary>
        /// MatchCount holds the count of matching symbols on the line.
        /// </summary>
        public struct Winline
        {
            public byte Icon;
            public long WinCash;
            public int MatchCount;

            public Winline(byte _icon, long _winCash, int _matchCount)
            {
                Icon = _icon;
                WinCash = _winCash;
                MatchCount = _matchCount;
            }
        }

        public class Result
        {
            public long WinCash;
            public byte BigwinType;
            public byte[][] Machine;
            public Dictionary<byte, Winline> Wins = new Dictionary<byte, Winline>();
            public long Jackpot;
            public long[] Bonus;
            public byte FreeSpin;
        }

        public enum EBigwin : int {
            NORMAL = 0,
            BIGWIN = 1,
            MEGA_WIN = 2,
            JACKPOT = 3
        }
    }
}
