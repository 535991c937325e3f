/*
 * One transfer record holding Amount, Fee, CurrentCash and Receiver; Transaction is a long and
 * CreateTime is a string.
 */
namespace GameProtocol.COU
{
    public class GiveCashHistory
    {
        public long Transaction { get; set; }

        public string CreateTime { get; set; }

        public long Amount { get; set; }

        public long CurrentCash { get; set; }

        public long Fee { get; set; }

        public string Receiver { get; set; }
    }
}
