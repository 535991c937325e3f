/*
 * Sends only "PAY20"; CodeRun stops at the underscore, so all digits count.
 */
namespace GameProtocol.PAY
{
    public class PAY20_Request : RequestBase
    {
    }
}
