using System.Collections.Generic;

namespace GameProtocol.PAY
{
    /// <summary>
    /// Reply to PAY1 listing Products, each built from a JSON object by property name.
    /// </summary>
    public class PAY1_Response : ResponseBase
    {
        public PAY1_Response()
        {
        }

        public PAY1_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public Product[] Products { get; set; }
    }
}
