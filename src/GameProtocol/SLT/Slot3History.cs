/*
 * One SLT3 history row; Slot and Combo are jagged byte arrays, and CreateTime stays text.
 */
namespace GameProtocol.SLT
{
    public class Slot3History
    {
        public long GameSession { get; set; }

        public string CreateTime { get; set; }

        public int Blind { get; set; }

        public long WinCash { get; set; }

        public byte[][] Slot { get; set; }

        public byte[][] Combo { get; set; }
    }
}
