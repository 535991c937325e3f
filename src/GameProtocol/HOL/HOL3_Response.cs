/*
 * Reply listing HighLowHistory rounds, each with a session, a time, a Blind, a WinCash and its
 * Cards.
 */
using System.Collections.Generic;

namespace GameProtocol.HOL
{
    public class HOL3_Response : ResponseBase
    {
        public HOL3_Response()
        {
        }

        public HOL3_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public HighLowHistory[] Histories { get; set; }
    }
}
