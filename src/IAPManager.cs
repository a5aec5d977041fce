using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Sets up Unity IAP with the subscription and remove-ads products and maps completed purchases
/// onto GameManager flags and scene unlocks.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Each id serves both as the generic product id and as the store id for Google Play and the
    /// Apple App Store.
    /// </summary>
    public static string BUY_SUBSCRIPTION = "com.soldeto.preschoolgames.subscription";
    public static string REMOVE_ADS = "com.soldeto.preschoolgames.remove_ads";

    public GameObject DebugText;
    public GameObject debugObj;

    public GameObject DebugInfoPanel;

    public static IAPManager instance { get; set; }

    /// <summary>
    /// Static so the store connection outlives this component; a later IAPManager skips
    /// initialisation when these are set.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.


    void Awake()
    {
        // The last instance to wake overwrites the static reference.
        instance = this;
    }
    void Start()
    {
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }

    }
    public void InitializePurchasing()
    {
        Debug.Log("Inside Initialize Purchasing");

        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            Debug.Log("IAP Initialised");
            // The receipt check runs only on calls made after initialisation has completed;
            // OnInitialized itself does not trigger it.
            CheckIfSubscriptionIsActive();
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(BUY_SUBSCRIPTION, ProductType.Subscription, new IDs
        {
            { BUY_SUBSCRIPTION, "GooglePlay", "AppleAppStore"}
            });

        //Ads
        builder.AddProduct(REMOVE_ADS, ProductType.Subscription, new IDs
        {
            { REMOVE_ADS, "GooglePlay", "AppleAppStore"}
        });




        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both references are assigned together in OnInitialized.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    //PUBLIC FUNCTIONS

    public void BuySubscription()
    {
        BuyProductID(BUY_SUBSCRIPTION);
    }

    /// <summary>
    /// When not initialised or the product is unavailable, this only logs; OnPurchaseFailed is not
    /// raised in those cases.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions
            ((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.

                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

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


    /// <summary>
    /// Both products grant the same effects (remove-ads flag, subscription flag, all scenes
    /// unlocked); only the subscription also loads MainMenu. GameManager.instance must already
    /// exist. Complete is returned for every product, including unrecognised ones, so the store
    /// does not redeliver them.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The remove ads product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, REMOVE_ADS, StringComparison.Ordinal))
        {
            Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));


            GameManager.instance.RemoveAdsBuyed(true);
            GameManager.instance.SubscriptionBuyed(true);
            GameManager.instance.OpenLevels();
        }
        // Or ... an Subscription product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, BUY_SUBSCRIPTION, StringComparison.Ordinal))
        {
            Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // Remove Ads also included in Subscription
            GameManager.instance.RemoveAdsBuyed(true);
            GameManager.instance.SubscriptionBuyed(true);
            GameManager.instance.OpenLevels();
            SceneManager.LoadScene("MainMenu");

            // --- For Debug Purpose
            Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... an unknown product has been purchased by this user. Fill in additional products here.
        else
        {
            Debug.Log(String.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
        // and when that save is delayed.
        return PurchaseProcessingResult.Complete;
        
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));

       
    }

    /// <summary>
    /// Builds a fresh configuration only to read the Apple app receipt; when the receipt is null or
    /// empty nothing happens.
    /// </summary>
    public void CheckIfSubscriptionIsActive()
    {
        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        IAppleConfiguration appleConfig = builder.Configure<IAppleConfiguration>();

        //Get the bundle receipt from Apple

        if (!String.IsNullOrEmpty(appleConfig.appReceipt))
        {
            // Nothing here catches exceptions: Convert.FromBase64String throws on malformed input,
            // as does validation of a bad receipt.
            Debug.Log("Apple receipt found");
            //Convert the receipt to a byte array for the validator to use
            var receiptBytes = Convert.FromBase64String(appleConfig.appReceipt);

            //Create a new Apple Valid and load in the data from Tangle
            var validator = new AppleValidator(AppleTangle.Data());

            //Validate the receipt and get the receipt object
            var result = validator.Validate(receiptBytes);

            InstantiateDebugText(DebugInfoPanel, "Apple receipt " + result.ToString(), new Vector3(-10.0f, -10.0f, 0.0f));



            //Go through each of the purchased products
            foreach (var productReceipt in result.inAppPurchaseReceipts)
            {
                //Print to the log the receipt data for this product
                Debug.Log("PRODUCTID: " + productReceipt.productID);
                Debug.Log("PURCHASE DATE: " + productReceipt.purchaseDate);
                Debug.Log("EXPIRATION DATE: " + productReceipt.subscriptionExpirationDate);
                Debug.Log("CANCELDATE DATE: " + productReceipt.cancellationDate);


                // Each receipt adds four more text objects to the panel; ClearDebugText removes
                // them.
                DebugInfoPanel.SetActive(true);

                InstantiateDebugText(DebugInfoPanel, "PRODUCTID: " + productReceipt.productID, new Vector3(0.0f, 0.0f, 0.0f));
                InstantiateDebugText(DebugInfoPanel, "PURCHASE DATE: " + productReceipt.purchaseDate, new Vector3(10.0f, 50.0f, 0.0f));
                InstantiateDebugText(DebugInfoPanel, "EXPIRATION DATE: " + productReceipt.subscriptionExpirationDate, new Vector3(50.0f, 100.0f, 0.0f));
                InstantiateDebugText(DebugInfoPanel, "CANCELDATE DATE: " + productReceipt.cancellationDate, new Vector3(50.0f, 200.0f, 0.0f));
                if (productReceipt.productID == BUY_SUBSCRIPTION)
                {
                    // Local time is compared with the expiry date. CompareTo returns 0 on an exact
                    // match, and then neither branch runs.
                    DateTime currentDate = DateTime.Now;
                    //Check if the expire date of the subscription is greater than now i.e. the sub hasn't
                    //expired yet. We can check other data such as cancellation date etc.
                    int diff = currentDate.CompareTo(productReceipt.subscriptionExpirationDate);
                    if (diff < 0)
                    {
                        // Subscription has not yet Expired.
                    }
                    else if (diff > 0)
                    {
                        // Order matters: SetLevels rereads the subscription from PlayerPrefs and
                        // locks scenes only when it reads false.
                        GameManager.instance.SubscriptionBuyed(false);
                        GameManager.instance.SetLevels();
                    }
                }
            }
        }
    }

    // ------------------------ For Debug Purpose------------------------
    public void InstantiateDebugText(GameObject DebugGrid, string debugMessage, Vector3 pos)
    {
        GameObject debugText = Instantiate(DebugText, DebugGrid.transform);
        debugText.transform.localPosition = pos;
        debugText.GetComponent<Text>().text = debugMessage;
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount and the indices stay stable and
    /// every child is removed.
    /// </summary>
    public void ClearDebugText()
    {
        for (int i = 0; i < DebugInfoPanel.transform.childCount; i++)
        {
            Destroy(DebugInfoPanel.transform.GetChild(i).gameObject);
        }
    }
}
