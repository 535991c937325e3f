/*
 * Request sending a GiftCode string together with a Captcha string.
 */
namespace GameProtocol.ACC
{
    public class ACC9_Request : RequestBase
    {
        public string GiftCode { get; set; }

        public string Captcha { get; set; }
    }
}
