// Part of the stand-in of the game's server: playing cards as the client reads them, rank * 10 +
// suit (rank 2 to 14, the ace high; suit 0 hearts, 1 diamonds, 2 clubs, 3 spades).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class Cards
    {
        public const int Ace = 14;

        public static List<byte> Shuffled()
        {
            byte[] deck = new byte[52];
            for (int i = 0; i < deck.Length; i++)
            {
                deck[i] = (byte)((i / 4 + 2) * 10 + i % 4);
            }
            Random.Shared.Shuffle(deck);
            return new List<byte>(deck);
        }

        public static int Rank(byte card)
        {
            return card / 10;
        }

        /// <summary>
        /// Deals the top card off the deck.
        /// </summary>
        public static byte Deal(List<byte> deck)
        {
            byte card = deck[deck.Count - 1];
            deck.RemoveAt(deck.Count - 1);
            return card;
        }
    }
}
