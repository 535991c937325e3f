/*
 * One SLF3 history row, built from a JSON object by property name; Slot is jagged, and CreateTime
 * stays text.
 */
namespace GameProtocol.SLF
{
    public class Slot5History
    {
        public long GameSession { get; set; }

        public string CreateTime { get; set; }

        public long Blind { get; set; }

        public long TotalBet { get; set; }

        public long WinCash { get; set; }

        public byte[] WinLines { get; set; }

        public byte[][] Slot { get; set; }
    }
}
