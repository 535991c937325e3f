namespace GameProtocol.HOL
{
    public class HOL2_Request : RequestBase
    {
        /// <summary>
        /// 2 higher, 1 lower, 0 takes the winnings.
        /// </summary>
        public byte Choose { get; set; }
    }
}
