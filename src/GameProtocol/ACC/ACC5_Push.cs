/*
 * Server push carrying a Cash amount and a Message; its dictionary constructor hands the data to
 * PushBase.
 */
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC5_Push : PushBase
    {
        public ACC5_Push()
        {
        }

        public ACC5_Push(Dictionary<byte, object> data) : base(data)
        {
        }

        public long Cash { get; set; }

        public string Message { get; set; }
    }
}
