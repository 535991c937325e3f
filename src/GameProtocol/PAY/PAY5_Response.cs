/*
 * Reply to PAY5: telco details, amount lists and two float rates, each read from the
 * PAY_ParameterCode key of its name; missing keys leave 0 or null.
 */
using System.Collections.Generic;

namespace GameProtocol.PAY
{
    public class PAY5_Response : ResponseBase
    {
        public PAY5_Response()
        {
        }

        public PAY5_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public TelcoDetail[] Telco { get; set; }

        public long[] KindOfCharging { get; set; }

        public float RateCharing { get; set; }

        public long[] KindOfCashout { get; set; }

        public float RateCashout { get; set; }
    }
}
