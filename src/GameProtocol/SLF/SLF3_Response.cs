/*
 * Reply to SLF3 with Slot5History rows; null when the Histories key is missing.
 */
using System.Collections.Generic;

namespace GameProtocol.SLF
{
    public class SLF3_Response : ResponseBase
    {
        public SLF3_Response()
        {
        }

        public SLF3_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public Slot5History[] Histories { get; set; }
    }
}
