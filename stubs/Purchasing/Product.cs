// Stand-in for Unity IAP (UnityEngine.Purchasing): a product of the store, with the receipt of its purchase if any.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        /// <summary>
        /// The store builds its products with a null receipt; a test may build a paid one with a receipt of its own.
        /// </summary>
        public Product(ProductDefinition definition, string receipt)
        {
            this.definition = definition;
            this.receipt = receipt;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }

        public bool availableToPurchase { get; private set; }

        public string receipt { get; private set; }
    }
}
