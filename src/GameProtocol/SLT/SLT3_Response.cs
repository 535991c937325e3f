/*
 * Reply to SLT3 listing Slot3History rows, null when the Histories key is absent.
 */
using System.Collections.Generic;

namespace GameProtocol.SLT
{
    public class SLT3_Response : ResponseBase
    {
        public SLT3_Response()
        {
        }

        public SLT3_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public Slot3History[] Histories { get; set; }
    }
}
