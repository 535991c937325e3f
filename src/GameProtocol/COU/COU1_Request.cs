namespace GameProtocol.COU
{
    public class COU1_Request : RequestBase
    {
        /// <summary>
        /// The id of the item to cash out.
        /// </summary>
        public string RequestId { get; set; }

        public string Telco { get; set; }

        public int Cash { get; set; }
    }
}
