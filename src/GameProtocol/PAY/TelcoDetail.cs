namespace GameProtocol.PAY
{
    public class TelcoDetail
    {
        public string Telco { get; set; }

        /// <summary>
        /// The card amounts offered for this telco.
        /// </summary>
        public int[] Packages { get; set; }
    }
}
