/*
 * Carries every HOL1_Response field with the same names and types, plus the IsContinue flag. The
 * dictionary constructor hands its data to ResponseBase, like the other HOL replies.
 */
using System.Collections.Generic;

namespace GameProtocol.HOL
{
    public class HOL2_Response : ResponseBase
    {
        public HOL2_Response()
        {
        }

        public HOL2_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public byte JackpotCards { get; set; }

        public long CurrentBlind { get; set; }

        public long LowCash { get; set; }

        public long HighCash { get; set; }

        public byte CurrentCard { get; set; }

        public byte[] CardHistories { get; set; }

        public int RemainTime { get; set; }

        public long CurrentCash { get; set; }

        public bool IsContinue { get; set; }
    }
}
