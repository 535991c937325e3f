/*
 * Sends "PAY2" with Telco, CardNumber and Serial; null strings are left out.
 */
namespace GameProtocol.PAY
{
    public class PAY2_Request : RequestBase
    {
        public string Telco { get; set; }

        public string CardNumber { get; set; }

        public string Serial { get; set; }
    }
}
