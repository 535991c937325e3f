/*
 * Sends "PAY5" with Type, which, being a byte, is never dropped as null.
 */
namespace GameProtocol.PAY
{
    public class PAY5_Request : RequestBase
    {
        public byte Type { get; set; }
    }
}
