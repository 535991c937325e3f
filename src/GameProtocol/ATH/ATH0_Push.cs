/*
 * Server push holding only a Message; the dictionary constructor hands its data to PushBase.
 */
using System.Collections.Generic;

namespace GameProtocol.ATH
{
    public class ATH0_Push : PushBase
    {
        public ATH0_Push()
        {
        }

        public ATH0_Push(Dictionary<byte, object> data) : base(data)
        {
        }

        public string Message { get; set; }
    }
}
