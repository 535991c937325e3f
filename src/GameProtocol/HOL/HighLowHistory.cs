namespace GameProtocol.HOL
{
    public class HighLowHistory
    {
        public long GameSession { get; set; }

        public string CreateTime { get; set; }

        public long Blind { get; set; }

        public long WinCash { get; set; }

        /// <summary>
        /// The round's cards in the order dealt.
        /// </summary>
        public byte[] Cards { get; set; }
    }
}
