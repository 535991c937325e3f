/*
 * Sends "PAY4" with SignedData and Signature, each omitted when null.
 */
namespace GameProtocol.PAY
{
    public class PAY4_Request : RequestBase
    {
        public string SignedData { get; set; }

        public string Signature { get; set; }
    }
}
