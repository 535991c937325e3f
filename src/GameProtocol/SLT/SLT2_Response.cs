/*
 * Reply to SLT2: main and sub slot grids as jagged byte arrays, win amounts and WinLines, each
 * from the SLT_ParameterCode key of its name; missing keys leave 0 or null.
 */
using System.Collections.Generic;

namespace GameProtocol.SLT
{
    public class SLT2_Response : ResponseBase
    {
        public SLT2_Response()
        {
        }

        public SLT2_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public byte[][] MainSlots { get; set; }

        public byte[][] SubSlots { get; set; }

        public long WinCash { get; set; }

        public byte WinType { get; set; }

        public long CurrentCash { get; set; }

        public byte[] WinLines { get; set; }
    }
}
