/*
 * Push holding the WinSlots and LoseSlots byte arrays, the per-slot payouts in MoneyPaySlots, and
 * each player's win or loss in Players.
 */
using System.Collections.Generic;

namespace GameProtocol.BSF
{
    public class BSF3_Push : PushBase
    {
        public BSF3_Push()
        {
        }

        public BSF3_Push(Dictionary<byte, object> data) : base(data)
        {
        }

        public byte[] WinSlots { get; set; }

        public byte[] LoseSlots { get; set; }

        public SlotPayCash[] MoneyPaySlots { get; set; }

        public PlayerWinLose[] Players { get; set; }
    }
}
