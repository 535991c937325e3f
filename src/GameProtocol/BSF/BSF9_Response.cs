/*
 * Reply with no properties of its own, carrying only what ResponseBase holds.
 */
using System.Collections.Generic;

namespace GameProtocol.BSF
{
    public class BSF9_Response : ResponseBase
    {
        public BSF9_Response()
        {
        }

        public BSF9_Response(Dictionary<byte, object> data) : base(data)
        {
        }
    }
}
