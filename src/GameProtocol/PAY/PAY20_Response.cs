using System.Collections.Generic;

namespace GameProtocol.PAY
{
    /// <summary>
    /// Reply to PAY20 with the ChargingHistory rows, plus ErrorCode and ErrorMsg read by
    /// ResponseBase.
    /// </summary>
    public class PAY20_Response : ResponseBase
    {
        public PAY20_Response()
        {
        }

        public PAY20_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public ChargingHistory[] Histories { get; set; }
    }
}
