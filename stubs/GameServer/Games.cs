// Part of the stand-in of the game's server: the games the lobby offers (ATH8) and their stakes.
namespace GameServer
{
    public static class Games
    {
        /// <summary>
        /// The games the client opens from the lobby or its mini boards (Tren Duoi's hall of fame
        /// is MINI_TAIXIU), in the order shown.
        /// </summary>
        public static readonly string[] Ids = { "MINI_POKER", "CAO_THAP", "SLOT3", "SLOT5", "TAI_XIU", "MINI_TAIXIU" };

        /// <summary>
        /// The stakes of every game, lowest first. The client picks its default stake among the
        /// first four by the player's cash.
        /// </summary>
        public static readonly long[] Stakes = { 100, 1000, 5000, 10000 };

        /// <summary>
        /// The dice games (Tai Xiu, Tren Duoi) have no jackpot.
        /// </summary>
        public static bool HasJackpot(string gameId)
        {
            return gameId != "TAI_XIU" && gameId != "MINI_TAIXIU";
        }
    }
}
