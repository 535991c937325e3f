using System.Collections.Generic;

namespace GameProtocol.EVN
{
    public class EVN1_Response : ResponseBase
    {
        public EVN1_Response()
        {
        }

        public EVN1_Response(Dictionary<byte, object> data) : base(data)
        {
        }

        /// <summary>
        /// EVN has only the Events key, so the login popups travel under it.
        /// </summary>
        public Popup[] Events { get; set; }
    }
}
