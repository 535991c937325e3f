/*
 * Reply with a Message and a Username and Password pair; the dictionary constructor hands its data
 * to ResponseBase.
 */
using System.Collections.Generic;

namespace GameProtocol.ATH
{
    public class ATH1_Response : ResponseBase
    {
        public ATH1_Response()
        {
        }

        public ATH1_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        public string Message { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }
    }
}
