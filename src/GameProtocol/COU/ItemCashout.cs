/*
 * Cash-out item entry giving an ItemId, a Name and a long Price.
 */
namespace GameProtocol.COU
{
    public class ItemCashout
    {
        public string ItemId { get; set; }

        public string Name { get; set; }

        public long Price { get; set; }
    }
}
