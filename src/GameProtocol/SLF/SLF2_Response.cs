/*
 * Reply to SLF2: each property comes from the SLF_ParameterCode key of the same name; MainSlots is
 * a jagged byte array, WinLines elements are built by property name, and missing keys leave 0 or
 * null.
 */
using System.Collections.Generic;

namespace GameProtocol.SLF
{
    public class SLF2_Response : ResponseBase
    {
        public SLF2_Response()
        {
        }

        public SLF2_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public long Jackpot { get; set; }

        public byte[][] MainSlots { get; set; }

        public long WinCash { get; set; }

        public byte FreeSpin { get; set; }

        public long CurrentCash { get; set; }

        public Slot5WinLine[] WinLines { get; set; }

        public long[] Bonus { get; set; }

        public byte BigType { get; set; }
    }
}
