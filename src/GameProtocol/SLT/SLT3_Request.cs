/*
 * Sends only "SLT3"; it carries no properties of its own.
 */
namespace GameProtocol.SLT
{
    public class SLT3_Request : RequestBase
    {
    }
}
