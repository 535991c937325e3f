/*
 * Push holding CurrentCash and WinCash as longs; the dictionary constructor hands its data to
 * PushBase.
 */
using System.Collections.Generic;

namespace GameProtocol.MBS
{
    public class MBS0_Push : PushBase
    {
        public MBS0_Push()
        {
        }

        public MBS0_Push(Dictionary<byte, object> data) : base(data)
        {
        }

        public long CurrentCash { get; set; }

        public long WinCash { get; set; }
    }
}
