using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing; 

namespace BrareVo.Home.IAP
{
    public class IAPManager : MonoBehaviour, IStoreListener
    {
        public static IAPManager Instance;

        static IStoreController m_StoreController; // The Unity Purchasing system.
        static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        // Product identifiers for all products capable of being purchased: 
        // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
        // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
        // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

        string package1 = "package_0.99_10k";
        string package2 = "package_1.99_20k";
        string package3 = "package_2.99_30k";

        List<string> listIapPackages = new List<string>();

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        // Use this for initialization
        void Start()
        {
        }

        public void TestInitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (m_StoreController != null)
            {
                // ... we are done here.
                return;
            }

            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                if (IsInitialized())
                {
                    return;
                }
                var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

                // Add a product to sell / restore by way of its identifier, associating the general identifier
                // with its store-specific identifiers.
                builder.AddProduct(package1, ProductType.Consumable);
                builder.AddProduct(package2, ProductType.Consumable);
                builder.AddProduct(package3, ProductType.Consumable);
                // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
                // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
                UnityPurchasing.Initialize(this, builder);
            }
        }

        public void InitPurchasePackage(GameProtocol.PAY.Product[] listIap)
        {
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                if (IsInitialized())
                {
                    return;
                }

                listIapPackages.Clear();
                var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
                for (int i = 0; i < listIap.Length; i++)
                {
                    listIapPackages.Add(listIap[i].PakageId);
                    builder.AddProduct(listIap[i].PakageId, ProductType.Consumable);
                }

                UnityPurchasing.Initialize(this, builder);
            }
        }

        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.

            m_StoreExtensionProvider = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            if (listIapPackages != null && listIapPackages.Contains(args.purchasedProduct.definition.id))
            {
                var receipt = JObject.Parse(args.purchasedProduct.receipt).ToObject<Receipt>();
                var payload = JObject.Parse(receipt.Payload).ToObject<Payload>();

                if (ChargingBox.ChargingBoxViewScript.Instance)
                {
                    ChargingBox.ChargingBoxViewScript.Instance.RequestGoogleBilling(payload.Json, payload.Signature);
                }
            }
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }

        public void OnPurchaseClicked(string productId)
        {
            try
            {
                if (IsInitialized())
                {
                    Product product = m_StoreController.products.WithID(productId);
                    if (product != null && product.availableToPurchase)
                    {
                        Debug.Log(String.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                        // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                        // asynchronously.
                        m_StoreController.InitiatePurchase(product);
                    }
                    else
                    {
                        Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    }
                }
                // Otherwise ...
                else
                {
                    // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                    // retrying initialization.
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("EXCEPTION: " + e.Message + " - " + e.StackTrace);
            }
        }

        public class Receipt
        {
            public string Store;
            public string TransactionID;
            public string Payload;

            public Receipt() { }

            public override string ToString()
            {
                return string.Format("Store: \"{0}\", TransactionID: \"{1}\", Payload: \"{2}\"", Store, TransactionID, Payload);
            }
        }

        public class Payload
        {
            public string Json;
            public string Signature;

            public Payload() { }

            public override string ToString()
            {
                return string.Format("Payload: {{Json: \"{0}\", Signature: \"{1}\"}}", Json, Signature);
            }
        }

        public class Json
        {
            public string OrderId;
            public string PackageName;
            public string ProductId;
            public string PurchaseTime;
            public string PurchaseState;
            public string PurchaseToken;

            public Json() { }

            public override string ToString()
            {
                return string.Format("Json: {{OrderId: \"{0}\", PackageName: \"{1}\", ProductId: \"{2}\", PurchaseTime: \"{3}\", PurchaseState: \"{4}\", PurchaseToken: \"{5}\"}}", OrderId, PackageName, ProductId, PurchaseTime, PurchaseState, PurchaseToken);
            }
        }
    }
}
