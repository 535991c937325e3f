/*
 * Reply to PAY4 with Cash and Msg, the same shape as PAY2_Response; absent keys leave defaults.
 */
using System.Collections.Generic;

namespace GameProtocol.PAY
{
    public class PAY4_Response : ResponseBase
    {
        public PAY4_Response()
        {
        }

        public PAY4_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public long Cash { get; set; }

        public string Msg { get; set; }
    }
}
