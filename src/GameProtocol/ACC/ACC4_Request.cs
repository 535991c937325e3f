/*
 * Request carrying a Cash amount like ACC3_Request, plus an int Otp code.
 */
namespace GameProtocol.ACC
{
    public class ACC4_Request : RequestBase
    {
        public long Cash { get; set; }

        public int Otp { get; set; }
    }
}
