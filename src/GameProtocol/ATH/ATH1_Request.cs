/*
 * Request sending a Username, a Password and a Captcha string.
 */
namespace GameProtocol.ATH
{
    public class ATH1_Request : RequestBase
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string Captcha { get; set; }
    }
}
