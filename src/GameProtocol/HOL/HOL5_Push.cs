/*
 * Push with only CurrentBlind and CurrentCash, two of the fields HOL1_Response also carries.
 */
using System.Collections.Generic;

namespace GameProtocol.HOL
{
    public class HOL5_Push : PushBase
    {
        public HOL5_Push()
        {
        }

        public HOL5_Push(Dictionary<byte, object> data) : base(data)
        {
        }

        public long CurrentBlind { get; set; }

        public long CurrentCash { get; set; }
    }
}
