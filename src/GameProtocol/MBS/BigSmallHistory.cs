namespace GameProtocol.MBS
{
    public class BigSmallHistory
    {
        public long GameSession { get; set; }

        public string CreateTime { get; set; }

        /// <summary>
        /// 1 up (Trên), 0 down (Dưới), as in MBS2_Request.
        /// </summary>
        public byte Slot { get; set; }

        public long CashBet { get; set; }

        public byte[] Dices { get; set; }

        public long WinCash { get; set; }
    }
}
