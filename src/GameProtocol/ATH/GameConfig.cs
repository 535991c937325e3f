/*
 * Per-game settings: a GameID string, the Active and IsEvent flags, and long arrays of Blinds and
 * Jackpots.
 */
namespace GameProtocol.ATH
{
    public class GameConfig
    {
        public string GameID { get; set; }

        public bool Active { get; set; }

        public bool IsEvent { get; set; }

        public long[] Blinds { get; set; }

        public long[] Jackpots { get; set; }
    }
}
