/*
 * Reply with no properties of its own, carrying only what ResponseBase holds.
 */
using System.Collections.Generic;

namespace GameProtocol.BSF
{
    public class BSF2_Response : ResponseBase
    {
        public BSF2_Response()
        {
        }

        public BSF2_Response(Dictionary<byte, object> data) : base(data)
        {
        }
    }
}
