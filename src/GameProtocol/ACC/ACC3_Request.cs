/*
 * Request carrying a single Cash amount, a long like the account balances.
 */
namespace GameProtocol.ACC
{
    public class ACC3_Request : RequestBase
    {
        public long Cash { get; set; }
    }
}
