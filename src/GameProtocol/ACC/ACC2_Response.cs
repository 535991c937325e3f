/*
 * VIP reply holding the current VipId and VipPoint and a VipDetails array, each entry pairing a
 * MinVip with a VipName.
 */
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC2_Response : ResponseBase
    {
        public ACC2_Response()
        {
        }

        public ACC2_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        /// <summary>
        /// VipId is a byte here but an int in ATH0_Response.
        /// </summary>
        public byte VipId { get; set; }

        public int VipPoint { get; set; }

        public VipDetail[] VipDetails { get; set; }
    }
}
