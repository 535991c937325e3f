/*
 * Request sending a Username and a Password as plain strings.
 */
namespace GameProtocol.ATH
{
    public class ATH0_Request : RequestBase
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
