/*
 * An element of PAY1's Products, filled from JSON by property name.
 */
namespace GameProtocol.PAY
{
    public class Product
    {
        public string PakageId { get; set; }

        public long Price { get; set; }

        public long Cash { get; set; }
    }
}
