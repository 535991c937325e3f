/*
 * Reply holding UserCash as a long, while COU1_Request sends its Cash as an int.
 */
using System.Collections.Generic;

namespace GameProtocol.COU
{
    public class COU1_Response : ResponseBase
    {
        public COU1_Response()
        {
        }

        public COU1_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public long UserCash { get; set; }
    }
}
