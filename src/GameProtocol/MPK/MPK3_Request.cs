/*
 * Sends only the CodeRun "MPK3", as the class has no properties.
 */
namespace GameProtocol.MPK
{
    public class MPK3_Request : RequestBase
    {
    }
}
