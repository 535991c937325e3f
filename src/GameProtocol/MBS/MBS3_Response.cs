/*
 * Reply listing BigSmallHistory records, each with a session, a time, a Slot, a CashBet, the Dices
 * and a WinCash.
 */
using System.Collections.Generic;

namespace GameProtocol.MBS
{
    public class MBS3_Response : ResponseBase
    {
        public MBS3_Response()
        {
        }

        public MBS3_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public BigSmallHistory[] Histories { get; set; }
    }
}
