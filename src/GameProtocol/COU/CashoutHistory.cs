/*
 * One cash-out record; TimeCashout and Status are strings, and Price is a long.
 */
namespace GameProtocol.COU
{
    public class CashoutHistory
    {
        public string ItemId { get; set; }

        public string NumberCard { get; set; }

        public string Seri { get; set; }

        public string TimeCashout { get; set; }

        public long Price { get; set; }

        public string Status { get; set; }
    }
}
