/*
 * Reply listing GameConfig entries under the property named Games.
 */
using System.Collections.Generic;

namespace GameProtocol.ATH
{
    public class ATH8_Response : ResponseBase
    {
        public ATH8_Response()
        {
        }

        public ATH8_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public GameConfig[] Games { get; set; }
    }
}
