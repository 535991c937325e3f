using System.Collections.Generic;

namespace GameProtocol.MPK
{
    /// <summary>
    /// Reply to MPK3; Histories comes from the MPK_ParameterCode key of that name, null when
    /// missing.
    /// </summary>
    public class MPK3_Response : ResponseBase
    {
        public MPK3_Response()
        {
        }

        public MPK3_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public PokerHistory[] Histories { get; set; }
    }
}
