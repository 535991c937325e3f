/*
 * Sends only "UDT0", as the class has no properties.
 */
namespace GameProtocol.UDT
{
    public class UDT0_Request : RequestBase
    {
    }
}
