/*
 * Game state reply holding JackpotCards, Blind and CurrentBlind, LowCash and HighCash, the
 * CurrentCard with its CardHistories, and RemainTime. Unlike HOL1_Response and HOL2_Response, it
 * carries Blind but has no CurrentCash.
 */
using System.Collections.Generic;

namespace GameProtocol.HOL
{
    public class HOL0_Response : ResponseBase
    {
        public HOL0_Response()
        {
        }

        public HOL0_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public byte JackpotCards { get; set; }

        public long Blind { get; set; }

        public long CurrentBlind { get; set; }

        public long LowCash { get; set; }

        public long HighCash { get; set; }

        public byte CurrentCard { get; set; }

        public byte[] CardHistories { get; set; }

        public int RemainTime { get; set; }
    }
}
