/*
 * Push pairing a Nickname with a Message; BSF9_Request sends only the Message.
 */
using System.Collections.Generic;

namespace GameProtocol.BSF
{
    public class BSF9_Push : PushBase
    {
        public BSF9_Push()
        {
        }

        public BSF9_Push(Dictionary<byte, object> data) : base(data)
        {
        }

        public string Nickname { get; set; }

        public string Message { get; set; }
    }
}
