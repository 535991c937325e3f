/*
 * Reply with no properties of its own, carrying only what ResponseBase holds.
 */
using System.Collections.Generic;

namespace GameProtocol.BSF
{
    public class BSF1_Response : ResponseBase
    {
        public BSF1_Response()
        {
        }

        public BSF1_Response(Dictionary<byte, object> data) : base(data)
        {
        }
    }
}
