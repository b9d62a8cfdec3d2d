/*
 * Keeps the player's currency, the lists of bought and rewarded products, and a few dates in
 * ObscuredPrefs, and checks product IDs against catalog dictionaries built from GameDataEditor
 * data. The static constructor seeds each missing key with a default once, before any member is
 * used. Each product list is one stored string in which every ID has a leading '/'. Purchase and
 * reward paths first confirm that the ID is in the catalog, then that it is not already listed,
 * before appending it and adjusting the currency. Currency changes and a full reset are announced
 * as uFrameKernel events.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GameDataEditor;
using uFrame.Kernel;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public static partial class EncryptedStorage
{
    #region Variables

    #region KEY_COMMON
    /// <summary>
    /// These are the keys under which values are stored in ObscuredPrefs. Renaming one leaves the
    /// value saved under the old key unread and makes the static constructor seed a fresh default.
    /// </summary>
    private const string KEY_CURRENCY_KEY = "Key_CurrencyKey";
    private const string KEY_PURCHASED_PRODUCT = "Key_PurchasedProduct";
    private const string KEY_REWARDED_PRODUCT = "Key_RewardedProduct";
    private const string KEY_LAST_WATCH_ADS_DATE = "Key_LastWatchAdsDate";
    private const string KEY_FIRST_PLAY_DATE = "Key_FirstPlayDate";
    private const string KEY_FREE_HINT_USED = "Key_FreeHintUsed";

    private const int _DEFAULT_CURRENCY = 0;

    public const double ADS_TIME_WAITING_MINUTE = 10f;
    #endregion



    #region SHOP_PRODUCT


    /// <summary>
    /// Holds the catalogs of the two product kinds, keyed by each entry's productID and built
    /// lazily on first access.
    /// </summary>
    public static class ProductList
    {
        private static Dictionary<string, GameDataEditor.GDEGame_NonConsumableIAPProductData> _nciapProductInfoDict;
        private static Dictionary<string, GameDataEditor.GDEGame_NonRepeatableRewardProductData> _nrRewardProductInfoDict;

        /// <summary>
        /// Each getter calls InitProductList when its own field is null, and that call rebuilds
        /// both dictionaries, so the first read of either property fills the other as well.
        /// </summary>
        public static Dictionary<string, GameDataEditor.GDEGame_NonConsumableIAPProductData> NCIAPProductInfoDict
        {
            get
            {
                if (_nciapProductInfoDict == null)
                    InitProductList();
                return _nciapProductInfoDict;
            }
        }

        public static Dictionary<string, GameDataEditor.GDEGame_NonRepeatableRewardProductData> NRRewardProductInfoDict
        {
            get
            {
                if (_nrRewardProductInfoDict == null)
                    InitProductList();
                return _nrRewardProductInfoDict;
            }
        }

        /// <summary>
        /// Rebuilds both dictionaries from scratch and replaces earlier contents, so calling it
        /// again reloads the catalog. Entries with an empty productID are logged and skipped, and
        /// two entries sharing a productID make Dictionary.Add throw ArgumentException.
        /// </summary>
        public static void InitProductList()
        {
            Debug.Log("InitProductList");

            _nciapProductInfoDict = new Dictionary<string, GameDataEditor.GDEGame_NonConsumableIAPProductData>();
            if (!GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_NonConsumableIAPProduct, out List<string> allNCIDataKeys))
            {
                Debug.LogError($"Failed get all data keys by schema. schema : {GDESchemaKeys.Game_NonConsumableIAPProduct}");
                // Returning here leaves the reward dictionary as it was, which is null before the
                // first successful load, so its getter calls this method again on its next read.
                return;
            }
            else
            {
                for (int i = 0; i < allNCIDataKeys.Count; i++)
                {
                    GameDataEditor.GDEGame_NonConsumableIAPProductData gdeData = new GameDataEditor.GDEGame_NonConsumableIAPProductData(allNCIDataKeys[i]);

                    if (string.IsNullOrEmpty(gdeData.productID))
                        Debug.LogErrorFormat("this gdeData is wrongData. please check whether already deleted data. key : {0}, productID : {1}", allNCIDataKeys[i], gdeData.productID);
                    else
                        _nciapProductInfoDict.Add(gdeData.productID, gdeData);
                }
            }

            // This dictionary is assigned before its lookup, so a failed schema lookup leaves it
            // empty rather than null, and its getter does not reload it.
            _nrRewardProductInfoDict = new Dictionary<string, GameDataEditor.GDEGame_NonRepeatableRewardProductData>();
            if (!GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_NonRepeatableRewardProduct, out List<string> allNRRewardDataKeys))
            {
                Debug.LogError($"Failed get all data keys by schema. schema : {GDESchemaKeys.Game_NonRepeatableRewardProduct}");
            }
            else
            {
                for (int i = 0; i < allNRRewardDataKeys.Count; i++)
                {
                    GameDataEditor.GDEGame_NonRepeatableRewardProductData gdeData = new GameDataEditor.GDEGame_NonRepeatableRewardProductData(allNRRewardDataKeys[i]);

                    if (string.IsNullOrEmpty(gdeData.productID))
                        Debug.LogError($"this gdeData is wrongData. please check whether already deleted data. key : {allNRRewardDataKeys[i]}");
                    else
                        _nrRewardProductInfoDict.Add(gdeData.productID, gdeData);
                }
            }
        }
    }

    #endregion
    #endregion
    #region Init
    /// <summary>
    /// Runs once, before the first use of any member. Only absent keys get a default, so saved
    /// progress survives every launch.
    /// </summary>
    static EncryptedStorage()
    {
        Debug.Log("EncryptedStorage()");

        //Retrieve PlayerPref
        if (!ObscuredPrefs.HasKey(KEY_CURRENCY_KEY))
        {
            ObscuredPrefs.SetInt(KEY_CURRENCY_KEY, _DEFAULT_CURRENCY);
        }

        if (!ObscuredPrefs.HasKey(KEY_PURCHASED_PRODUCT))
        {
            ObscuredPrefs.SetString(KEY_PURCHASED_PRODUCT, string.Empty);
        }

        if (!ObscuredPrefs.HasKey(KEY_REWARDED_PRODUCT))
        {
            ObscuredPrefs.SetString(KEY_REWARDED_PRODUCT, string.Empty);
        }

        if (!ObscuredPrefs.HasKey(KEY_LAST_WATCH_ADS_DATE))
        {
            // DateTime.MinValue is the starting value here, the same value GetDateTime returns for
            // a key that was never stored.
            ObscuredPrefs.SetString(KEY_LAST_WATCH_ADS_DATE, DateTime.MinValue.ToString(CultureInfo.InvariantCulture));
        }

        if (!ObscuredPrefs.HasKey(KEY_FIRST_PLAY_DATE))
        {
            // The first play date is stamped with the local time of the first run, as text in the
            // invariant culture's format.
            ObscuredPrefs.SetString(KEY_FIRST_PLAY_DATE, DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }

        if (!ObscuredPrefs.HasKey(KEY_FREE_HINT_USED))
        {
            ObscuredPrefs.SetBool(KEY_FREE_HINT_USED, false);
        }
    }
    #endregion

    #region Currency
    /// <summary>
    /// Get currency data currently stored from PlayerPrefs
    /// </summary>
    public static int GetCurrency()
    {
        return ObscuredPrefs.GetInt(KEY_CURRENCY_KEY);
    }

    /// <summary>
    /// Reads the stored balance directly. With a balance of 30, a value of 30 gives true and a
    /// value of 31 gives false.
    /// </summary>
    public static bool IsCurrencyPayble(int value)
    {
        var savedCurrency = ObscuredPrefs.GetInt(KEY_CURRENCY_KEY);

        return savedCurrency >= value;
    }

    /// <summary>
    /// Increase CurrencyData currently stored from PlayerPrefs
    /// </summary>
    public static bool IncreaseCurrency(int value)
    {
        // Negative amounts are refused, and zero returns success without writing, so
        // CurrencyChangedEvent is published only when the stored balance is actually rewritten.
        if (value < 0)
        {
            Debug.LogError($"value < 0");
            return false;
        }
        else if (value == 0)
        {
            return true;
        }

        // Reads, adds and writes back, so a balance of 20 and a value of 15 store 35.
        var curCurrency = ObscuredPrefs.GetInt(KEY_CURRENCY_KEY) + value;
        ObscuredPrefs.SetInt(KEY_CURRENCY_KEY, curCurrency);
        uFrame.Kernel.uFrameKernel.Instance.Publish(new CurrencyChangedEvent());

        Debug.Log("increase currency : " + value);

        return true;
    }

    /// <summary>
    /// Decrease CurrencyData currently stored from PlayerPrefs
    /// </summary>
    public static bool DecreaseCurrency(int value)
    {
        if (value < 0)
        {
            Debug.LogError($"value < 0");
            return false;
        }
        else if (value == 0)
        {
            return true;
        }

        var savedCurrency = ObscuredPrefs.GetInt(KEY_CURRENCY_KEY);

        // This check keeps the balance from going below zero. With a balance of 50, a value of 80
        // logs an error and returns false without writing anything, while a value of 30 stores 20
        // and publishes the event.
        if (savedCurrency < value)
        {
            Debug.LogError($"currency < value");
            return false;
        }

        ObscuredPrefs.SetInt(KEY_CURRENCY_KEY, savedCurrency - value);
        uFrame.Kernel.uFrameKernel.Instance.Publish(new CurrencyChangedEvent());

        Debug.Log("decrease currency : " + value);

        return true;
    }

    public static void ResetCurrency()
    {
        ObscuredPrefs.SetInt(KEY_CURRENCY_KEY, _DEFAULT_CURRENCY);
        uFrame.Kernel.uFrameKernel.Instance.Publish(new CurrencyChangedEvent());
    }
    #endregion

    #region Shop const product
    /// <summary>
    /// Deducts purchaseCost only when AddProductToPurchasedNCIAPProductList recorded the ID in this
    /// call, so an unknown ID or one that is already owned costs nothing.
    /// </summary>
    public static bool PurchaseNCIAPProduct(string productID)
    {
        if(AddProductToPurchasedNCIAPProductList(productID))
            DecreaseCurrency(ProductList.NCIAPProductInfoDict[productID].purchaseCost);

        Debug.Log($"Success purchasing product : {productID}");

        return true;
    }

    public static bool IsNCIAPProductPurchased(string productID)
    {
        var serializedPurchasedProduct = ObscuredPrefs.GetString(KEY_PURCHASED_PRODUCT);
        // Precondition: productID must be a catalog key, because the dictionary indexer throws
        // KeyNotFoundException otherwise. An empty stored list counts as not purchased without
        // calling Contains.
        bool isPurchased = !string.IsNullOrEmpty(serializedPurchasedProduct) &&
            serializedPurchasedProduct.Contains(new[] { '/' }, ProductList.NCIAPProductInfoDict[productID].productID);

        if (isPurchased)
        {
            Debug.LogWarning($"this product has already been purchased. productID : {productID}");
        }

        return isPurchased;
    }

    public static bool DoesNCIAPProductExists(string productID)
    {
        if (!ProductList.NCIAPProductInfoDict.ContainsKey(productID))
        {
            Debug.Log($"NCIAPProductInfoDict doesn't contain this product. productID : {productID}");
            return false;
        }

        return true;
    }

    /// <summary>
    /// The || short-circuit checks existence first, so IsNCIAPProductPurchased is never reached
    /// with an unknown ID and its indexer cannot throw here.
    /// </summary>
    public static bool AddProductToPurchasedNCIAPProductList(string productID)
    {
        if (!DoesNCIAPProductExists(productID) ||
            IsNCIAPProductPurchased(productID))
            return false;

        var serializedPurchasedProduct = ObscuredPrefs.GetString(KEY_PURCHASED_PRODUCT);

        // Each ID is appended with a leading '/', so adding A and then B to an empty list stores
        // "/A/B". The appended value is the entry's productID, which equals the key because the
        // dictionary is keyed by it.
        serializedPurchasedProduct = $"{serializedPurchasedProduct}/{ProductList.NCIAPProductInfoDict[productID].productID}";
        ObscuredPrefs.SetString(KEY_PURCHASED_PRODUCT, serializedPurchasedProduct);
        Debug.Log($"Added Product To NCIAPProductInfoDict : {productID}");

        return true;
    }

    /// <summary>
    /// Returns null for an unknown ID instead of throwing the way the indexer does.
    /// </summary>
    public static GDEGame_NonConsumableIAPProductData GetNCIAPProductInfo(string productID)
    {
        if (ProductList.NCIAPProductInfoDict.ContainsKey(productID))
            return ProductList.NCIAPProductInfoDict[productID];

        return null;
    }

    /// <summary>
    /// Returns the raw stored text in the '/'-prefixed format, which MergeWithPurchasedNCIAPProduct
    /// accepts back.
    /// </summary>
    public static string GetPurchasedNCIAPProductList()
    {
        return ObscuredPrefs.GetString(KEY_PURCHASED_PRODUCT);
    }

    /// <summary>
    /// Adds to the local list each ID from a '/'-separated string that is in the catalog and not
    /// yet listed. Unknown IDs are dropped without an error and nothing is removed or charged, so a
    /// merge is a union and repeating it adds nothing more.
    /// </summary>
    public static void MergeWithPurchasedNCIAPProduct(string targetProductIDList)
    {
        if(string.IsNullOrEmpty(targetProductIDList))
        {
            Debug.Log($"targetProductIDList is null or empty");
            return;
        }

        // RemoveEmptyEntries drops the empty piece before the leading slash, so "/A/B" splits into
        // A and B, and doubled slashes produce no empty IDs.
        string[] productList = targetProductIDList.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        foreach (var productID in productList)
        {
            if (DoesNCIAPProductExists(productID))
            {
                if(IsNCIAPProductPurchased(productID))
                {
                    Debug.LogFormat("{0} exists already", productID);
                    continue;
                }
                else
                {
                    Debug.LogFormat("{0} is Merged. : ", productID);
                    AddProductToPurchasedNCIAPProductList(productID);
                    continue;
                }
            }
        }
    }
    #endregion

    #region Non repeatable reward product
    /// <summary>
    /// Credits rewardCrown through IncreaseCurrency only when the ID was newly recorded, so each
    /// reward pays out at most once until the list is reset.
    /// </summary>
    public static void ReceiveNonRepeatableProductReward(string productID)
    {
        if (AddProductToNRRewardedProductList(productID))
            IncreaseCurrency(ProductList.NRRewardProductInfoDict[productID].rewardCrown);
    }

    /// <summary>
    /// Works like IsNCIAPProductPurchased but reads the rewarded list. The ID must be a reward
    /// catalog key, or the indexer throws.
    /// </summary>
    public static bool DidReceiveNRRewardProduct(string productID)
    {
        Debug.Log($"productId : {productID}");
        var serializedRewardedProduct = ObscuredPrefs.GetString(KEY_REWARDED_PRODUCT);
        bool isPurchased = !string.IsNullOrEmpty(serializedRewardedProduct) &&
            serializedRewardedProduct.Contains(new[] { '/' }, ProductList.NRRewardProductInfoDict[productID].productID);

        if (isPurchased)
        {
            Debug.LogWarning($"The reward has already been received. productID : {productID}");
        }

        return isPurchased;
    }

    public static bool DoesNRRewardProductExists(string productID)
    {
        if (!ProductList.NRRewardProductInfoDict.ContainsKey(productID))
        {
            Debug.LogError($"NRRewardProductDict doesn't contain GDEProductKey ; {productID}");
            return false;
        }

        return true;
    }

    /// <summary>
    /// The short-circuit order keeps DidReceiveNRRewardProduct from being called with an ID missing
    /// from the reward catalog.
    /// </summary>
    public static bool AddProductToNRRewardedProductList(string productID)
    {
        if (!DoesNRRewardProductExists(productID) ||
            DidReceiveNRRewardProduct(productID))
            return false;

        var serializedRewardedProduct = ObscuredPrefs.GetString(KEY_REWARDED_PRODUCT);

        serializedRewardedProduct = $"{serializedRewardedProduct}/{ProductList.NRRewardProductInfoDict[productID].productID}";
        ObscuredPrefs.SetString(KEY_REWARDED_PRODUCT, serializedRewardedProduct);
        Debug.Log($"Added Product To NRRewardedProductList : {productID}");

        return true;
    }

    public static GDEGame_NonRepeatableRewardProductData GetNRRewardProductInfo(string productID)
    {
        if (ProductList.NRRewardProductInfoDict.ContainsKey(productID))
            return ProductList.NRRewardProductInfoDict[productID];

        return null;
    }

    public static string GetRewardedNRRewardProductList()
    {
        return ObscuredPrefs.GetString(KEY_REWARDED_PRODUCT);
    }

    /// <summary>
    /// Mirrors MergeWithPurchasedNCIAPProduct for the rewarded list. Merged IDs add no currency,
    /// unlike ReceiveNonRepeatableProductReward.
    /// </summary>
    public static void MergeWithNRRewardedProduct(string targetProductIDList)
    {
        if (string.IsNullOrEmpty(targetProductIDList))
        {
            Debug.Log($"loadedCloudData is null or empty");
            return;
        }

        string[] productList = targetProductIDList.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        foreach (var productID in productList)
        {
            if (DoesNRRewardProductExists(productID))
            {
                if (DidReceiveNRRewardProduct(productID))
                {
                    Debug.LogFormat("{0} exists already", productID);
                    continue;
                }
                else
                {
                    Debug.LogFormat("{0} is Merged. : ", productID);
                    AddProductToNRRewardedProductList(productID);
                    continue;
                }
            }
        }
    }
    #endregion

    #region DateTime
    /// <summary>
    /// Dates are kept in the invariant culture's format, so a change of the device's language or
    /// region still reads them.
    /// </summary>
    public static DateTime GetDateTime(string key)
    {
        // A key that was never stored gives DateTime.MinValue. Stored text that Convert.ToDateTime
        // cannot parse with the invariant culture throws FormatException.
        if (ObscuredPrefs.HasKey(key))
            return Convert.ToDateTime(ObscuredPrefs.GetString(key), CultureInfo.InvariantCulture);
        else
            return DateTime.MinValue;
    }

    public static void SetDateTime(string key, DateTime dateTime)
    {
        // The invariant culture's default format keeps only whole seconds, so a value read back
        // through GetDateTime loses its fractional seconds and its DateTimeKind.
        ObscuredPrefs.SetString(key, dateTime.ToString(CultureInfo.InvariantCulture));
    }
    #endregion Date

    #region Reset
    /// <summary>
    /// Clears both product lists and sets both dates to DateTime.MinValue, where the static
    /// constructor stamps the first play date with the current time. The currency and the free-hint
    /// flag are left as they are.
    /// </summary>
    public static void ResetAllSavedProductList()
    {
        ObscuredPrefs.SetString(KEY_PURCHASED_PRODUCT, string.Empty);
        ObscuredPrefs.SetString(KEY_REWARDED_PRODUCT, string.Empty);
        ObscuredPrefs.SetString(KEY_LAST_WATCH_ADS_DATE, DateTime.MinValue.ToString(CultureInfo.InvariantCulture));
        ObscuredPrefs.SetString(KEY_FIRST_PLAY_DATE, DateTime.MinValue.ToString(CultureInfo.InvariantCulture));

        uFrame.Kernel.uFrameKernel.Instance.Publish(new EncryptedStorageResetedEvent());
    }
    #endregion
}
