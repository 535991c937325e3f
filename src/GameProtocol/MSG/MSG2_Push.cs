/*
 * Push carrying Chats, a string array read from the matching MSG_ParameterCode key.
 */
using System.Collections.Generic;

namespace GameProtocol.MSG
{
    public class MSG2_Push : PushBase
    {
        public MSG2_Push()
        {
        }

        public MSG2_Push(Dictionary<byte, object> data) : base(data)
        {
        }

        public string[] Chats { get; set; }
    }
}
