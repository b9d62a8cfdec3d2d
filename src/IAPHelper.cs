/*
 * Connects the game to Unity Purchasing. It registers the store products, starts purchases and
 * restores, and turns each confirmed purchase into in-game rewards. Construction starts an
 * asynchronous initialization, and OnInitialized later stores the controller and extension
 * provider in static fields. Every static query and action depends on those fields. BuyProduct
 * starts a purchase, and the store answers through ProcessPurchase or OnPurchaseFailed.
 * ProcessPurchase validates the receipt, grants currency or unlocks package content through
 * EncryptedStorage, and publishes analytics and package events. The static isPurchasingFromIAPShop
 * flag links the start of a purchase to its reward step, so a package bought in the shop earns
 * bonus crowns while a restored one does not.
 */
using System;
using System.Linq;
using FullInspector;
using GameDataEditor;
using Welravia;
using PixelCrushers.DialogueSystem;
using uFrame.Actions;
using uFrame.Attributes;
using uFrame.Conventions;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.ECS;
using UnityEngine.Purchasing;
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using Random = UnityEngine.Random;
using UniRx;
using UnityEngine.Purchasing.Security;

// Deriving the Purchaser class from IStoreListener enables it to receive messages
// from Unity Purchasing.
public class IAPHelper : IStoreListener
{
    /// <summary>
    /// Published after a package's unlocks have been written to storage, so listeners can react to
    /// the store ID that was just applied.
    /// </summary>
    public struct PurchasedStorePackageProductEvent
    {
        public string storeProductID;
    }

    /// <summary>
    /// Set to true only by BuyProduct and cleared after processing, after a failure and at the
    /// start of a restore. ApplyAllInOnePackage reads it to decide whether to add the crown bonus.
    /// </summary>
    public static bool isPurchasingFromIAPShop = false;
    private static IStoreController m_StoreController = null; // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider = null; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Built on the first restore on an Apple platform and reused by every later restore, so the
    /// popup logic is created once.
    /// </summary>
    private static Action<bool> m_RestoreTransactionsOnCompleteCB;

    /// <summary>
    /// The controller is static, so any instance made after initialization has succeeded skips
    /// setup and reuses the existing store connection.
    /// </summary>
    public IAPHelper()
    {
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Registers six product IDs, two consumable and four non-consumable, and hands them to Unity
    /// Purchasing. A repeat call returns early once both static fields are set.
    /// </summary>
    private void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		// Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
		builder.AddProduct("dorvivex.jekyllandhyde.currencytier1", ProductType.Consumable);
		builder.AddProduct("dorvivex.jekyllandhyde.currencytier2", ProductType.Consumable);
		builder.AddProduct("dorvivex.jekyllandhyde.package1", ProductType.NonConsumable);
		builder.AddProduct("dorvivex.jekyllandhyde.package1dc", ProductType.NonConsumable);
        builder.AddProduct("dorvivex.jekyllandhyde.package1origin", ProductType.NonConsumable);
        builder.AddProduct("dorvivex.jekyllandhyde.storypackage", ProductType.NonConsumable);

        // Initialization is asynchronous and reports back through OnInitialized or
        // OnInitializeFailed on this instance.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both values must be stored, because IsInitialized requires both to be non-null.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// The static fields stay null here, so afterwards the getters return null or false and buying
    /// or restoring only logs a failure.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public static bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Does nothing but log when the store is not ready, the ID is unknown or the product cannot be
    /// bought. The outcome arrives later through a store callback, not through a return value.
    /// </summary>
    public static void BuyProduct(string productID)
    {
        Debug.Log("productID : " + productID);

        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productID);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The flag is raised before InitiatePurchase so that it is already set when
                // ProcessPurchase runs the reward code.
                isPurchasingFromIAPShop = true;
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log(
                    "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    /// <summary>
    /// Called by Unity Purchasing for each completed transaction, both a new purchase and one
    /// replayed during a restore. Rewards are granted only when the receipt validates.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool validPurchase = true;
        // The validator checks receipts against the Google Play and Apple tangle data and the
        // running application's identifier.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        try
        {
            // Validate throws IAPSecurityException for a receipt it rejects. Only that exception
            // is caught here, so other exception types propagate out of ProcessPurchase.
            var result = validator.Validate(args.purchasedProduct.receipt);

            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            // Rejection clears validPurchase, which skips the whole reward switch and the
            // analytics event below.
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        if (validPurchase)
        {
            // For a currency tier, the crown amount comes from that tier's game-data entry rather
            // than a fixed number. The three package IDs are handed to PurchasedPackageProduct.
            switch (args.purchasedProduct.definition.id)
            {
				case "dorvivex.jekyllandhyde.currencytier1":
					var inapp1 = new GDEGame_StoreProductData(GDEItemKeys.Game_StoreProduct_StoreProduct_CurrnecyTier1);
					var value1 = inapp1.crownAmount;
					EncryptedStorage.IncreaseCurrency(value1);
					break;

				case "dorvivex.jekyllandhyde.currencytier2":
					var inapp2 = new GDEGame_StoreProductData(GDEItemKeys.Game_StoreProduct_StoreProduct_CurrnecyTier2);
					var value2 = inapp2.crownAmount;
					EncryptedStorage.IncreaseCurrency(value2);
					break;

				case "dorvivex.jekyllandhyde.package1":
				case "dorvivex.jekyllandhyde.package1dc":
				case "dorvivex.jekyllandhyde.storypackage":
					PurchasedPackageProduct(args.purchasedProduct.definition.id);
					break;

				default:
					Debug.LogError("Excluded Product ID");
					break;
            }

            // 구매 완료 타이밍에 분석 용도로 게임 이벤트 발송
            var _lastEventID = DialogueLua.GetVariable("LastSavedQuestFullName").AsString;
            // The analytics event is sent only when the dialogue variable holding the last saved
            // quest name is not rejected by MMTools.IsNullOrEmptyOrNil.
            if(!MMTools.IsNullOrEmptyOrNil(_lastEventID))
            {
                uFrameKernel.EventAggregator.Publish(new AnalyticsIAPPurchaseEvent()
                {
                    EventID = _lastEventID, ProductID = args.purchasedProduct.definition.id,
                    EndingCount = MMTools.GetEndingCount()
                });
            }
            
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. invalid product: '{0}'", args.purchasedProduct.definition.id));
        }

        // The flag is cleared after the reward switch has run, because ApplyAllInOnePackage reads
        // it during that switch.
        isPurchasingFromIAPShop = false;
        // Indicate we have handled this purchase, we want to be able
        // to handle a duplicate transaction for the same purchase.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Clearing the flag here means a later restore or external package grant is not treated as a
    /// shop purchase.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        isPurchasingFromIAPShop = false;
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }

    public static void RestorePurchases()
    {
        // Clearing the flag first means packages replayed through ProcessPurchase during the
        // restore skip the crown bonus.
        isPurchasingFromIAPShop = false;
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Restoring is attempted only on iPhone and macOS players. Products found by the
            // restore arrive separately through ProcessPurchase, while the callback only reports
            // whether the restore finished.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // Fetch the Apple store-specific subsystem.
            IAppleExtensions appleExtensions = apple;
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.

            if (m_RestoreTransactionsOnCompleteCB == null)
            {
                m_RestoreTransactionsOnCompleteCB = (bool result) => {
                    Debug.Log("RestorePurchases continuing: " + result +
                                       ". If no further messages, no purchases available to restore.");

                    if (result)
                    {
                        uFrameKernel.EventAggregator.Publish(new ShowModalPopupCommand()
                        {
                            Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_RestorePurchase),
                            Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_RestorePurchaseSuccessed),
                            Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close),
                        });
                    }
                    else
                    {
                        uFrameKernel.EventAggregator.Publish(new ShowModalPopupCommand()
                        {
                            Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_RestorePurchase),
                            Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_RestorePurchaseFailed),
                            Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close),
                        });
                    }
                };
            }

            // The cached callback shows a localized success or failure popup through the event
            // aggregator, depending on the bool the store passes back.
            appleExtensions.RestoreTransactions(m_RestoreTransactionsOnCompleteCB);
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Returns null before initialization, or whatever WithID returns for the ID.
    /// </summary>
    public static Product GetProduct(string storeProductID)
    {
        if (!IsInitialized())
        {
            return null;
        }

        return m_StoreController.products.WithID(storeProductID);
    }

    /// <summary>
    /// Returns null when the store is not ready or the ID is not found. Otherwise it joins the
    /// currency symbol and the localized price with a space, so a price of 4.99 with symbol S
    /// becomes "S 4.99".
    /// </summary>
    public static string GetPriceText(string storeProductID)
    {
        if (!IsInitialized())
        {
            return null;
        }

        var product = m_StoreController.products.WithID(storeProductID);

        if (product == null)
        {
            return null;
        }

        string priceStr = product.metadata.localizedPrice.ToString();
        var currencyCode = product.metadata.isoCurrencyCode;
        // The symbol comes from CurrencyHelper, looked up by the product's ISO currency code.
        var symbol = CurrencyHelper.GetCurrencySymbol(currencyCode);
        return string.Format("{0} {1}", symbol, priceStr);
    }

    /// <summary>
    /// Decides the market from the currency code of one product, package1, and returns false
    /// whenever that product or the store is unavailable.
    /// </summary>
    public static bool IsKoreanMarket()
    {
        if (!IsInitialized())
        {
            return false;
        }
        var product = m_StoreController.products.WithID("dorvivex.jekyllandhyde.package1");
        if(product == null)
            return false;
        var code = product.metadata.isoCurrencyCode;
        // String.Equals is ordinal and case-sensitive, so only an exact "KRW" matches.
        return String.Equals(code, "KRW");
    }

    /// <summary>
    /// Public, so package content can be applied without a store transaction. An ID not listed here
    /// is ignored.
    /// </summary>
    public static void PurchasedPackageProduct(string storeProductID)
    {
		Debug.Log("storeProductID : " + storeProductID);
		switch (storeProductID)
        {
            case "dorvivex.jekyllandhyde.package1":
            case "dorvivex.jekyllandhyde.package1dc":
                ApplyAllInOnePackage(storeProductID);
                break;
            case "dorvivex.jekyllandhyde.storypackage":
                ApplyStoryPackage();
                break;
        }
    }

    /// <summary>
    /// Both all-in-one IDs unlock the same content, including both package markers, whichever of
    /// the two was bought. Only the published event carries the ID that was actually bought.
    /// </summary>
    private static void ApplyAllInOnePackage(string storeProductID)
    {
        
        Debug.Log("storeProductID : " + storeProductID);
        // Twelve quest entries, numbered 18 through 29, are recorded as purchased non-consumables.
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_18");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_19");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_20");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_21");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_22");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_23");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_24");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_25");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_26");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_27");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_28");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_29");

        // Six illustration entries are added. The story package does not receive these.
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Illust_0");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Illust_1");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Illust_2");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Illust_4");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Illust_5");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Illust_6");

        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Package_1");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Package_1_DC");

        // 크라운 보상
        if (isPurchasingFromIAPShop)
        {
            // The bonus is a fixed 200 crowns, unlike the tier purchases, which read their amount
            // from game data.
            EncryptedStorage.IncreaseCurrency(200);
        }

        uFrameKernel.Instance.Publish(new PurchasedStorePackageProductEvent()
        {
            storeProductID = storeProductID
        });
    }

    /// <summary>
    /// Unlocks the same twelve quests as the all-in-one package plus its own marker. It adds no
    /// illustrations and no crowns, whatever the value of the flag.
    /// </summary>
    private static void ApplyStoryPackage()
    {
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_18");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_19");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_20");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_21");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_22");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_23");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_24");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_25");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_26");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_27");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_28");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_29");
        EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Package_Story");

        // The event always carries the story package ID, because this method receives no ID
        // parameter.
        uFrameKernel.Instance.Publish(new PurchasedStorePackageProductEvent()
        {
            storeProductID = "dorvivex.jekyllandhyde.storypackage"
        });
    }
}
