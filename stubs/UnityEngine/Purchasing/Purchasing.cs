// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid. A real-money purchase fails unless a test sets StoreStandIn.NextPurchasePaid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string currencyCode, decimal price)
        {
            localizedPriceString = priceString;
            isoCurrencyCode = currencyCode;
            localizedPrice = price;
        }

        public string localizedPriceString { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
    }

    public class Product
    {
        public Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        // The stand-in store issues no receipts.
        public bool hasReceipt { get { return false; } }
        public string receipt { get { return null; } }
    }

    public class ProductCollection
    {
        readonly Product[] _products;

        public ProductCollection(Product[] products)
        {
            _products = products;
        }

        public Product[] all
        {
            get { return _products; }
        }

        public Product WithID(string id)
        {
            return _products.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    /// <summary>
    /// The store: it lists the products it is given and answers every purchase unpaid, except the
    /// one right after a test sets NextPurchasePaid.
    /// </summary>
    public static class StoreStandIn
    {
        public static bool NextPurchasePaid;

        public static void Initialize(IStoreListener listener, IEnumerable<Product> products)
        {
            Controller controller = new Controller(listener, new ProductCollection(products.ToArray()));
            // OnInitialized is called at once, inside Initialize, whereas Unity IAP reports
            // initialization later, once the store has answered.
            listener.OnInitialized(controller, controller);
        }

        class Controller : IStoreController, IExtensionProvider
        {
            readonly IStoreListener _listener;

            public Controller(IStoreListener listener, ProductCollection products)
            {
                _listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (!NextPurchasePaid)
                {
                    Debug.Log("Store: purchase of " + productId + " not paid");
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                NextPurchasePaid = false;
                Debug.Log("Store: purchase of " + productId + " paid");
                // The result reaches the listener within InitiatePurchase itself, and what
                // ProcessPurchase returns is ignored, while Unity IAP answers later and uses that
                // value to finish the transaction.
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}
