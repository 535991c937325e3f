/*
 * Request carrying a FacebookID with the full, first and last names and an Avatar string.
 */
namespace GameProtocol.ATH
{
    public class ATH5_Request : RequestBase
    {
        public string FacebookID { get; set; }

        public string Fullname { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        public string Avatar { get; set; }
    }
}
