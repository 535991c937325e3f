/*
 * Reply to SLT0 with Jackpot and IconEvent; missing keys leave 0 and null respectively.
 */
using System.Collections.Generic;

namespace GameProtocol.SLT
{
    public class SLT0_Response : ResponseBase
    {
        public SLT0_Response()
        {
        }

        public SLT0_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public long Jackpot { get; set; }

        public string IconEvent { get; set; }
    }
}
