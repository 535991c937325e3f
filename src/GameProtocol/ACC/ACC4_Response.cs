/*
 * Same shape as ACC3_Response: Cash, CashSafe and Message, with the received dictionary handed to
 * ResponseBase.
 */
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC4_Response : ResponseBase
    {
        public ACC4_Response()
        {
        }

        public ACC4_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public long Cash { get; set; }

        public long CashSafe { get; set; }

        public string Message { get; set; }
    }
}
