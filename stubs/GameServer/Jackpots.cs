// Part of the stand-in of the game's server: the jackpot of each game at each stake. Used under
// Server.Sync.
using System.Collections.Generic;

namespace GameServer
{
    public class Jackpots
    {
        /// <summary>
        /// A jackpot starts at this many times its stake, as the client's own demo spin has it.
        /// </summary>
        public const long SeedFactor = 5000;

        private readonly Dictionary<string, long> pots = new Dictionary<string, long>();

        public long Get(string gameId, long stake)
        {
            long pot;
            return pots.TryGetValue(Key(gameId, stake), out pot) ? pot : stake * SeedFactor;
        }

        /// <summary>
        /// Adds a share of a play to the jackpot.
        /// </summary>
        public void Add(string gameId, long stake, long amount)
        {
            pots[Key(gameId, stake)] = Get(gameId, stake) + amount;
        }

        /// <summary>
        /// Pays the jackpot out: returns it and starts it again from the seed.
        /// </summary>
        public long Take(string gameId, long stake)
        {
            long pot = Get(gameId, stake);
            pots.Remove(Key(gameId, stake));
            return pot;
        }

        private static string Key(string gameId, long stake)
        {
            return gameId + "/" + stake;
        }
    }
}
