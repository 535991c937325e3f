/*
 * Reply to PAY2: Cash and Msg from their PAY keys; a missing Cash stays 0, Msg null.
 */
using System.Collections.Generic;

namespace GameProtocol.PAY
{
    public class PAY2_Response : ResponseBase
    {
        public PAY2_Response()
        {
        }

        public PAY2_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public long Cash { get; set; }

        public string Msg { get; set; }
    }
}
