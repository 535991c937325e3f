/*
 * Push whose Message is read from the MSG_ParameterCode key of that name, else null.
 */
using System.Collections.Generic;

namespace GameProtocol.MSG
{
    public class MSG0_Push : PushBase
    {
        public MSG0_Push()
        {
        }

        public MSG0_Push(Dictionary<byte, object> data) : base(data)
        {
        }

        public string Message { get; set; }
    }
}
