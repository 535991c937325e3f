/*
 * Reply with Cash and Message, the same fields as ACC5_Push but built on ResponseBase.
 */
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC5_Response : ResponseBase
    {
        public ACC5_Response()
        {
        }

        public ACC5_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public long Cash { get; set; }

        public string Message { get; set; }
    }
}
