/*
 * Push with a player Nickname, a SlotId and a CashBet like those in BSF2_Request, plus the
 * CurrentCash and TotalBet amounts.
 */
using System.Collections.Generic;

namespace GameProtocol.BSF
{
    public class BSF2_Push : PushBase
    {
        public BSF2_Push()
        {
        }

        public BSF2_Push(Dictionary<byte, object> data) : base(data)
        {
        }

        public string Nickname { get; set; }

        public byte SlotId { get; set; }

        public long CashBet { get; set; }

        public long CurrentCash { get; set; }

        public long TotalBet { get; set; }
    }
}
