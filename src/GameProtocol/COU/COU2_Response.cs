using System.Collections.Generic;

namespace GameProtocol.COU
{
    public class COU2_Response : ResponseBase
    {
        public COU2_Response()
        {
        }

        public COU2_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        /// <summary>
        /// COU has no Histories key, so the cash-out history travels under Items.
        /// </summary>
        public CashoutHistory[] Items { get; set; }
    }
}
