/*
 * Reply listing Announce entries, each with a title, content and start time held as a string.
 */
using System.Collections.Generic;

namespace GameProtocol.ANN
{
    public class ANN1_Response : ResponseBase
    {
        public ANN1_Response()
        {
        }

        public ANN1_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public Announce[] Announces { get; set; }
    }
}
