/*
 * Reply with no properties of its own, carrying only what ResponseBase holds.
 */
using System.Collections.Generic;

namespace GameProtocol.ATH
{
    public class ATH2_Response : ResponseBase
    {
        public ATH2_Response()
        {
        }

        public ATH2_Response(Dictionary<byte, object> data) : base(data)
        {
        }
    }
}
