// Part of the stand-in of the game's server: what the slots share: a grid drawn by the weights of
// the symbols, the kind of a win by its size, and the jackpot's share of the stakes.
using System;
using System.Linq;

namespace GameServer
{
    public static class Slots
    {
        /// <summary>
        /// A hundredth of what is staked goes to the jackpot.
        /// </summary>
        public const long JackpotShare = 100;

        /// <summary>
        /// How the hall of fame describes a win of each kind: normal, big, mega, jackpot.
        /// </summary>
        public static readonly string[] Kinds = { "Thắng", "Thắng lớn", "Siêu thắng", "Nổ hũ" };

        /// <summary>
        /// A grid [column][row] where each symbol (its index in weights) comes up as often as its
        /// weight.
        /// </summary>
        public static byte[][] Draw(int columns, int rows, int[] weights)
        {
            int total = weights.Sum();
            byte[][] grid = new byte[columns][];
            for (int c = 0; c < columns; c++)
            {
                grid[c] = new byte[rows];
                for (int r = 0; r < rows; r++)
                {
                    int n = Random.Shared.Next(total);
                    byte symbol = 0;
                    while (n >= weights[symbol])
                    {
                        n -= weights[symbol++];
                    }
                    grid[c][r] = symbol;
                }
            }
            return grid;
        }

        /// <summary>
        /// 2 (mega) for a win of ten times the bet or more, 1 (big) for four times or more, else 0.
        /// </summary>
        public static byte BigType(long win, long bet)
        {
            return (byte)(win >= bet * 10 ? 2 : win >= bet * 4 ? 1 : 0);
        }
    }
}
