/*
 * Reply holding only CurrentCash, while MBS2_Request sends a Slot and a CashBet.
 */
using System.Collections.Generic;

namespace GameProtocol.MBS
{
    public class MBS2_Response : ResponseBase
    {
        public MBS2_Response()
        {
        }

        public MBS2_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public long CurrentCash { get; set; }
    }
}
