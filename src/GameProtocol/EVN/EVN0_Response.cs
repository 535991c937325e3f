/*
 * Reply listing EventDetail entries under the Events property.
 */
using System.Collections.Generic;

namespace GameProtocol.EVN
{
    public class EVN0_Response : ResponseBase
    {
        public EVN0_Response()
        {
        }

        public EVN0_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public EventDetail[] Events { get; set; }
    }
}
