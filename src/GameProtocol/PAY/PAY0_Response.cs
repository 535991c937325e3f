using System.Collections.Generic;

namespace GameProtocol.PAY
{
    /// <summary>
    /// Reply to PAY0: Cates arrives as a byte array, null when its key is missing.
    /// </summary>
    public class PAY0_Response : ResponseBase
    {
        public PAY0_Response()
        {
        }

        public PAY0_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public byte[] Cates { get; set; }
    }
}
