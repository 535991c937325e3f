/*
 * Reply holding Histories as a List of byte arrays, rather than the byte[][] that BSF7_Response
 * uses.
 */
using System.Collections.Generic;

namespace GameProtocol.MBS
{
    public class MBS4_Response : ResponseBase
    {
        public MBS4_Response()
        {
        }

        public MBS4_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public List<byte[]> Histories { get; set; }
    }
}
