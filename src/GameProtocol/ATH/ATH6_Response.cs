using System.Collections.Generic;

namespace GameProtocol.ATH
{
    public class ATH6_Response : ResponseBase
    {
        public ATH6_Response()
        {
        }

        public ATH6_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        /// <summary>
        /// The URL of the captcha image; the client loads it with WWW.
        /// </summary>
        public string Captcha { get; set; }
    }
}
