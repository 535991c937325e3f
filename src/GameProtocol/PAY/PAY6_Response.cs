/*
 * Reply to PAY6 with two arrays, SmsPackages and Sms, each element built from a JSON object by
 * property name.
 */
using System.Collections.Generic;

namespace GameProtocol.PAY
{
    public class PAY6_Response : ResponseBase
    {
        public PAY6_Response()
        {
        }

        public PAY6_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public SmsPackage[] SmsPackages { get; set; }

        public SmsDetail[] Sms { get; set; }
    }
}
