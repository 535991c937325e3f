/*
 * Reply listing GiveCashHistory records, a type from the COU namespace, which is why
 * GameProtocol.COU is imported.
 */
using System.Collections.Generic;
using GameProtocol.COU;

namespace GameProtocol.ACC
{
    public class ACC50_Response : ResponseBase
    {
        public ACC50_Response()
        {
        }

        public ACC50_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public GiveCashHistory[] Histories { get; set; }
    }
}
