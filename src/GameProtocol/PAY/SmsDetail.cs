/*
 * An element of PAY6's Sms array: three strings filled by name.
 */
namespace GameProtocol.PAY
{
    public class SmsDetail
    {
        public string Telco { get; set; }

        public string Number { get; set; }

        public string Syntax { get; set; }
    }
}
