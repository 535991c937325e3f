/*
 * Reply to SLT4 with the Tops list, each TopGame built from JSON by name.
 */
using System.Collections.Generic;

namespace GameProtocol.SLT
{
    public class SLT4_Response : ResponseBase
    {
        public SLT4_Response()
        {
        }

        public SLT4_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public TopGame[] Tops { get; set; }
    }
}
