/*
 * Entry pairing a Nickname with a CurrentCash and a WinLoseCash amount.
 */
namespace GameProtocol.BSF
{
    public class PlayerWinLose
    {
        public string Nickname { get; set; }

        public long CurrentCash { get; set; }

        public long WinLoseCash { get; set; }
    }
}
