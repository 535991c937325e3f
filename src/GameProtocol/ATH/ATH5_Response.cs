/*
 * Reply with a Username and Password, the same pair ATH1_Response carries, but without a Message.
 */
using System.Collections.Generic;

namespace GameProtocol.ATH
{
    public class ATH5_Response : ResponseBase
    {
        public ATH5_Response()
        {
        }

        public ATH5_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public string Username { get; set; }

        public string Password { get; set; }
    }
}
