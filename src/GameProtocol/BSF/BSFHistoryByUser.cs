/*
 * One past round: its GameSession, WinCash, the CashBets array and the Dices.
 */
namespace GameProtocol.BSF
{
    public class BSFHistoryByUser
    {
        public long GameSession { get; set; }

        public long WinCash { get; set; }

        public long[] CashBets { get; set; }

        public byte[] Dices { get; set; }
    }
}
