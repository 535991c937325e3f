namespace GameProtocol.MBS
{
    public class MBS2_Request : RequestBase
    {
        /// <summary>
        /// 1 bets up (Trên), 0 bets down (Dưới).
        /// </summary>
        public byte Slot { get; set; }

        public long CashBet { get; set; }
    }
}
