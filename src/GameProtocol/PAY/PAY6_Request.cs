/*
 * Sends only "PAY6"; the class has no properties to add.
 */
namespace GameProtocol.PAY
{
    public class PAY6_Request : RequestBase
    {
    }
}
