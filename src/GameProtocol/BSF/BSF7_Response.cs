using System.Collections.Generic;

namespace GameProtocol.BSF
{
    public class BSF7_Response : ResponseBase
    {
        public BSF7_Response()
        {
        }

        public BSF7_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        /// <summary>
        /// The dice of each past round.
        /// </summary>
        public byte[][] Histories { get; set; }
    }
}
