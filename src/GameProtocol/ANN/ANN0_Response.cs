/*
 * Reply listing announcement categories as AnnCate entries, each a CateId with its CateName.
 */
using System.Collections.Generic;

namespace GameProtocol.ANN
{
    public class ANN0_Response : ResponseBase
    {
        public ANN0_Response()
        {
        }

        public ANN0_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public AnnCate[] AnnCates { get; set; }
    }
}
