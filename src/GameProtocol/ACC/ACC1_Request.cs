namespace GameProtocol.ACC
{
    /// <summary>
    /// Empty strings (and Otp 0) leave a field unchanged; Avatar is the index of the picked avatar.
    /// </summary>
    public class ACC1_Request : RequestBase
    {
        public string Nickname { get; set; }

        public string OldPassword { get; set; }

        public string NewPassword { get; set; }

        public string Phone { get; set; }

        public string Avatar { get; set; }

        public int Otp { get; set; }
    }
}
