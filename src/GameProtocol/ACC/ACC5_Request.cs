/*
 * Request naming a ReceiverId, a Cash amount, a Note and an Otp code.
 */
namespace GameProtocol.ACC
{
    public class ACC5_Request : RequestBase
    {
        public long ReceiverId { get; set; }

        public long Cash { get; set; }

        public string Note { get; set; }

        public int Otp { get; set; }
    }
}
