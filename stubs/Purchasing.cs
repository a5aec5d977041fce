// Stand-in for the app store's billing (UnityEngine.Purchasing and its .Security receipt
// validation), written from IAPManager's calls. It answers unpaid: a purchase ends in
// OnPurchaseFailed and a restore finds nothing. Only a test's own call to Approve makes the store
// approve a purchase, and only a test's own receiptForTest gives it a receipt to validate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreExtension { }
    public interface IStoreConfiguration { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IAppleConfiguration : IStoreConfiguration
    {
        string appReceipt { get; }
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class IDs : IEnumerable
    {
        internal readonly Dictionary<string, string> storeIds = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string store in stores) storeIds[store] = id; }
        public IEnumerator GetEnumerator() { return storeIds.GetEnumerator(); }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The IDs argument is ignored and the store-specific id is always the plain id, unlike
            // Unity, which takes it from the IDs given for the store in use.
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id, type = type }, availableToPurchase = true });
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration { return (T)(object)new Store(); }
    }

    public static class UnityPurchasing
    {
        internal static Store store;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            store = new Store { listener = listener, products = builder.products };
            // OnInitialized is called before Initialize returns, while Unity calls it later, once
            // the store answers.
            listener.OnInitialized(store, store);
        }

        // (test only) The store approves a purchase of the product, as a buyer who paid would see.
        public static void Approve(string productId)
        {
            store.listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = store.products.WithID(productId) });
        }

        // (test only) The receipt the device holds: product, purchase date, expiration date,
        // cancellation date per line, as the stand-in validator reads it; null for none.
        public static string receiptForTest;
    }

    internal class Store : IStoreController, IExtensionProvider, IAppleExtensions, IAppleConfiguration
    {
        internal IStoreListener listener;
        public ProductCollection products { get; internal set; }

        public void InitiatePurchase(Product product)
        {
            Debug.Log("Store: purchase of " + product.definition.id + " not paid");
            listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

        public void RestoreTransactions(Action<bool> callback) { callback(true); }

        public string appReceipt
        {
            get { return UnityPurchasing.receiptForTest == null ? string.Empty : Convert.ToBase64String(Encoding.UTF8.GetBytes(UnityPurchasing.receiptForTest)); }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public static class AppleTangle
    {
        // No certificate is held.
        public static byte[] Data() { return new byte[0]; }
    }

    public class AppleInAppPurchaseReceipt
    {
        public string productID;
        public DateTime purchaseDate, subscriptionExpirationDate, cancellationDate;
    }

    public class AppleReceipt
    {
        public AppleInAppPurchaseReceipt[] inAppPurchaseReceipts;
        public override string ToString() { return inAppPurchaseReceipts.Length + " purchases"; }
    }

    public class AppleValidator
    {
        public AppleValidator(byte[] appleRootCertificate) { }

        /// <summary>
        /// The certificate is ignored and no signature is checked, unlike Unity's validator. Each
        /// text line is split on ';' into four fields, and a line with fewer fields or an
        /// unparsable date throws.
        /// </summary>
        public AppleReceipt Validate(byte[] receiptData)
        {
            List<AppleInAppPurchaseReceipt> receipts = new List<AppleInAppPurchaseReceipt>();
            foreach (string line in Encoding.UTF8.GetString(receiptData).Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = line.Split(';');
                receipts.Add(new AppleInAppPurchaseReceipt
                {
                    productID = f[0],
                    purchaseDate = DateTime.Parse(f[1], CultureInfo.InvariantCulture),
                    subscriptionExpirationDate = DateTime.Parse(f[2], CultureInfo.InvariantCulture),
                    cancellationDate = DateTime.Parse(f[3], CultureInfo.InvariantCulture)
                });
            }
            return new AppleReceipt { inAppPurchaseReceipts = receipts.ToArray() };
        }
    }
}
