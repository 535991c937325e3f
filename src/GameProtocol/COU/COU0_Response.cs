/*
 * Reply listing ItemCashout entries, each with an ItemId, a Name and a Price.
 */
using System.Collections.Generic;

namespace GameProtocol.COU
{
    public class COU0_Response : ResponseBase
    {
        public COU0_Response()
        {
        }

        public COU0_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public ItemCashout[] Items { get; set; }
    }
}
