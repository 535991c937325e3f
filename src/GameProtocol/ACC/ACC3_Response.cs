/*
 * Reply holding both the Cash and CashSafe balances and a Message; the dictionary constructor
 * hands its data to ResponseBase.
 */
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC3_Response : ResponseBase
    {
        public ACC3_Response()
        {
        }

        public ACC3_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public long Cash { get; set; }

        public long CashSafe { get; set; }

        public string Message { get; set; }
    }
}
