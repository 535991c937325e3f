/*
 * Reply carrying a Cash amount and a Message; the dictionary constructor hands the received data
 * to ResponseBase.
 */
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC9_Response : ResponseBase
    {
        public ACC9_Response()
        {
        }

        public ACC9_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public long Cash { get; set; }

        public string Message { get; set; }
    }
}
