/*
 * Push carrying only a Dices byte array; the dictionary constructor hands its data to PushBase.
 */
using System.Collections.Generic;

namespace GameProtocol.BSF
{
    public class BSF4_Push : PushBase
    {
        public BSF4_Push()
        {
        }

        public BSF4_Push(Dictionary<byte, object> data) : base(data)
        {
        }

        public byte[] Dices { get; set; }
    }
}
