/*
 * Sends "PAY1" with Type; the code is taken from the class name.
 */
namespace GameProtocol.PAY
{
    public class PAY1_Request : RequestBase
    {
        public byte Type { get; set; }
    }
}
