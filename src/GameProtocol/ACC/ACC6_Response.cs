/*
 * Reply holding only a Message; the dictionary constructor hands its data to ResponseBase.
 */
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC6_Response : ResponseBase
    {
        public ACC6_Response()
        {
        }

        public ACC6_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public string Message { get; set; }
    }
}
