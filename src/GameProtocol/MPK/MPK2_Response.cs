/*
 * Reply carrying the Cards as bytes, a Rank byte, WinCash and CurrentCash; the dictionary
 * constructor hands its data to ResponseBase.
 */
using System.Collections.Generic;

namespace GameProtocol.MPK
{
    public class MPK2_Response : ResponseBase
    {
        public MPK2_Response()
        {
        }

        public MPK2_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public byte[] Cards { get; set; }

        public byte Rank { get; set; }

        public long WinCash { get; set; }

        public long CurrentCash { get; set; }
    }
}
