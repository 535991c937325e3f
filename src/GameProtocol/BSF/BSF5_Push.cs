/*
 * Push with GameState and RemainTime, the same pair, with the same types, that BSF0_Response
 * starts with.
 */
using System.Collections.Generic;

namespace GameProtocol.BSF
{
    public class BSF5_Push : PushBase
    {
        public BSF5_Push()
        {
        }

        public BSF5_Push(Dictionary<byte, object> data) : base(data)
        {
        }

        public byte GameState { get; set; }

        public int RemainTime { get; set; }
    }
}
