/*
 * One entry of the MPK3 history list, built from a JSON object by property name.
 */
namespace GameProtocol.MPK
{
    public class PokerHistory
    {
        public long GameSession { get; set; }

        public string CreateTime { get; set; }

        public long Blind { get; set; }

        public long WinCash { get; set; }

        public byte[] Cards { get; set; }
    }
}
