namespace GameProtocol.ACC
{
    public class ACC6_Request : RequestBase
    {
        /// <summary>
        /// Empty for the phone linked to the account.
        /// </summary>
        public string Phone { get; set; }
    }
}
