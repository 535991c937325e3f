namespace GameProtocol.ACC
{
    public class Distributor
    {
        public long Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Passed back by the agency views when one is picked.
        /// </summary>
        public byte Level { get; set; }
    }
}
