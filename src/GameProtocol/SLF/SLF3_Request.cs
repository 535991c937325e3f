/*
 * Sends the CodeRun "SLF3" alone; no properties go with it.
 */
namespace GameProtocol.SLF
{
    public class SLF3_Request : RequestBase
    {
    }
}
