/*
 * Runs the in-app shop screen: a rewarded-ad button with a cooldown countdown, four store
 * products, and a banker image whose eyes open after a package purchase. Awake caches the ad,
 * banker and restore-purchase controls, and Initialize builds the product table. Each time the
 * screen shows, OnActive refreshes the currency display, the ad timer, the banker's eyes, the
 * prices and the SNS reward panel. Opening the shop and requesting an ad both pass an
 * internet-check coroutine first. A successful ad grants crowns, saves the watch time in
 * EncryptedStorage and restarts the countdown, which reads that saved time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using WelraviaLib;

namespace Welravia
{
	public class IAPShopUIView : IAPShopUIViewBase
    {
        /// <summary>
        /// Maps store product IDs to the product views built in BuildStoreProductDict; here it is
        /// used only to refresh prices.
        /// </summary>
        private Dictionary<string, StoreProduct> _storeProductDict = new Dictionary<string, StoreProduct>();
        private Button _adsButton;
        private Transform _adsTimeWaiting;
        private TextMeshProUGUI _adsTimeWaitingText;
        /// <summary>
        /// Handle of the running countdown; each restart stops it first, so only one countdown
        /// writes the label.
        /// </summary>
        private Coroutine _adsTimeWaitingCoroutine;
        private Button _adsDescButton;

        private Image _bankerEyeClosedImage;
        private Image _bankerEyeOpenImage;

        private Button _restorePurchaseButton;

        protected override void Awake()
        {
            base.Awake();

            var freeCrownTransform = uiContainer.transform.Find("PanelShopUI/UIContents/PanelFreeCrown");

            _adsButton = freeCrownTransform.Find("ButtonAds").GetComponent<Button>();
            _adsTimeWaiting = _adsButton.transform.Find("WaitingTime");
            _adsTimeWaitingText = _adsTimeWaiting.Find("Text").GetComponent<TextMeshProUGUI>();
            _adsDescButton = _adsButton.transform.Find("ButtonDescription").GetComponent<Button>();

            _bankerEyeClosedImage = uiContainer.transform.Find("PanelShopUI/UIContents/PanelIAP/ImageBanker/ImageEyeClosed").GetComponent<Image>();
            _bankerEyeOpenImage = uiContainer.transform.Find("PanelShopUI/UIContents/PanelIAP/ImageBanker/ImageEyeOpen").GetComponent<Image>();
            
            _restorePurchaseButton = uiContainer.transform.Find("PanelShopUI/Header/ButtonRestoreIAP").GetComponent<Button>();

            // The restore-purchase button starts hidden.
            _restorePurchaseButton.gameObject.SetActive(false);
        }

        public override void Bind()
        {
            base.Bind();
            
            this.BindButtonToHandler(_adsButton, () => OnAdsButtonClicked());
            this.BindButtonToHandler(_adsDescButton, () => OnAdsDescButtonClicked());
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            
            this.OnEvent<OpenIAPShopCommand>()
                .Subscribe(_ => OnOpenIAPShop())
                .DisposeWith(this);

            this.OnEvent<IAPHelper.PurchasedStorePackageProductEvent>()
                .Subscribe(_ => SetBankerEye(true))
                .DisposeWith(this);
        }
        
        protected override void Initialize()
        {
            base.Initialize();

            IAPShopUI.PopupType = PopupType.NewScreen;

            BuildStoreProductDict();
        }

        /// <summary>
        /// Each view takes a fixed child of Products by index, so children 0 to 3 must be, in
        /// order, the two currency tiers, the story package and the all-in-one package. Calling
        /// this twice would make Add throw on a duplicate key.
        /// </summary>
        private void BuildStoreProductDict()
        {
            var productsRoot = uiContainer.transform.Find("PanelShopUI/UIContents/PanelIAP/Products");
            _storeProductDict.Add("dorvivex.jekyllandhyde.currencytier1", new StoreProductCurrency(productsRoot.GetChild(0).gameObject, GameDataEditor.GDEItemKeys.Game_StoreProduct_StoreProduct_CurrnecyTier1));
            _storeProductDict.Add("dorvivex.jekyllandhyde.currencytier2", new StoreProductCurrency(productsRoot.GetChild(1).gameObject, GameDataEditor.GDEItemKeys.Game_StoreProduct_StoreProduct_CurrnecyTier2));
            _storeProductDict.Add("dorvivex.jekyllandhyde.storypackage", new StoreProductPackage(productsRoot.GetChild(2).gameObject, GameDataEditor.GDEItemKeys.Game_StoreProduct_StoreProduct_StoryPackage));
            _storeProductDict.Add("dorvivex.jekyllandhyde.package1", new StoreProductPackage(productsRoot.GetChild(3).gameObject, GameDataEditor.GDEItemKeys.Game_StoreProduct_StoreProduct_AllinonePackage));
        }
        
        public override void OnActive()
        {
            base.OnActive();

            this.Publish(new ShowCurrencyUICommand());
            
            // Starts or clears the countdown from the saved watch time, and closes the banker's
            // eyes on every opening.
            SetupAdsWaitingTimer();
            SetBankerEye(false);
            
            RefreshStoreProductPrice();

            // For the language "zhchs" the SNS reward is hidden; any other language shows it.
            if (string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "zhchs") == true)
            {
                this.Publish(new HideSNSRewardCommand());
            }
            else
            {
                this.Publish(new ShowSNSRewardCommand());
            }
        }

        public override void OnInactive()
        {
            base.OnInactive();
            // Stops the countdown while the shop is inactive; OnActive sets it up again.
            StopAdsWaitingTimer();
        }

        private void RefreshStoreProductPrice()
        {
            foreach (var storeProductInfo in _storeProductDict)
            {
                storeProductInfo.Value.SetPriceText();
            }
        }

        public void OnRestorePurchaseButtonClicked()
        {
            // The restore popup appears only after the connection check passes; no failure
            // callback is given.
            StartCoroutine(MMHelper.Instance.ValidateInternetConnect(ShowRestorePurchasesPopup, null));
        }

        private void ShowRestorePurchasesPopup()
        {
            ShowModalPopupCommand command;
            command = new ShowModalPopupCommand();

            command.Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_RestorePurchase);
            command.Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_RestorePurchase_Description);

            command.Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_RestorePurchase);
            // Button 1 runs IAPHelper.RestorePurchases; button 2 gets only its Close label and no
            // callback.
            command.Button1Callback = IAPHelper.RestorePurchases;

            command.Button2Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Close);

            this.Publish(command);
        }

        public void SetBankerEye(bool open)
        {
            _bankerEyeOpenImage.gameObject.SetActive(open);
            _bankerEyeClosedImage.gameObject.SetActive(!open);
        }

        private void OnOpenIAPShop()
        {
            // The shop shows through ExecuteShow only once the connection check succeeds.
            StartCoroutine(MMHelper.Instance.ValidateInternetConnect(ExecuteShow, null));
        }

        private void OnAdsButtonClicked()
        {
            // Disabled at once so repeated taps cannot request several ads. It is re-enabled by a
            // failed connection check, by a failed ad, or, after success, by the end of the
            // countdown.
            _adsButton.interactable = false;
            
            StartCoroutine(MMHelper.Instance.ValidateInternetConnect(
                () => {
                    this.Publish(new RequestAdsCommand() { CallbackOnSuccess = RewardSuccessCallback, CallbackOnFail = RewardFailCallback });
                },
                () => {
                    _adsButton.interactable = true;
                }));
        }

        private void OnAdsDescButtonClicked()
        {
            this.Publish(new ShowModalPopupCommand()
                         {
                             Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Notification),
                             Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_UI_Shop_Popup_Ads_Info),
                             Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Close),
                         });
        }

        private void RewardSuccessCallback()
        {
            // The crown amount comes from the ad-reward data entry. The watch time is saved before
            // the countdown starts, because the countdown measures from it.
            var gdeProduct = new GameDataEditor.GDEGame_RepeatableRewardProductData(GameDataEditor.GDEItemKeys.Game_RepeatableRewardProduct_R_Reward_Ads);

            int crown = gdeProduct.rewardCrown;
            EncryptedStorage.IncreaseCurrency(crown);
            EncryptedStorage.SetDateTime("Key_LastWatchAdsDate", System.DateTime.Now);

            if (_adsTimeWaitingCoroutine != null)
            {
                StopCoroutine(_adsTimeWaitingCoroutine);
            }
            _adsTimeWaitingCoroutine = StartCoroutine(UpdateAdsWaitingTimer());
        }

        private void RewardFailCallback()
        {
            _adsButton.interactable = true;
        }
        
        private System.TimeSpan GetAdsWaitingTimeSpan()
        {
            // The remaining wait is measured from the last saved watch time; the wait lasts 10
            // minutes.
            return MMTools.GetTimeRemainingTimespan(EncryptedStorage.GetDateTime("Key_LastWatchAdsDate"), 10);
        }

        private void SetupAdsWaitingTimer()
        {
            // A positive remaining time restarts the countdown; zero or a negative time hides the
            // label and re-enables the button.
            if (GetAdsWaitingTimeSpan().TotalSeconds > 0)
            {
                if (_adsTimeWaitingCoroutine != null)
                {
                    StopCoroutine(_adsTimeWaitingCoroutine);
                }
                _adsTimeWaitingCoroutine = StartCoroutine(UpdateAdsWaitingTimer());
            }
            else
            {
                StopAdsWaitingTimer();
            }
        }

        private IEnumerator UpdateAdsWaitingTimer()
        {
            System.TimeSpan timespan = GetAdsWaitingTimeSpan();
            StringBuilder sb = new StringBuilder();

            const string STR_FORMAT = "{0:D2}:{1:D2}";

            // The button stays off for the whole countdown and comes back on only when the span
            // reaches zero or the timer is stopped.
            _adsButton.interactable = false;
            
            _adsTimeWaiting.gameObject.SetActive(true);

            while (timespan.TotalSeconds > 0)
            {
                sb.Clear();
                // Only minutes and seconds are printed, two digits each; a span of 6 min 5 s shows
                // "06:05".
                sb.AppendFormat(STR_FORMAT, timespan.Minutes, timespan.Seconds);
                _adsTimeWaitingText.text = sb.ToString();

                // A real-time wait keeps ticking even when the time scale is zero. The span is
                // read again from the saved time each second rather than counted down.
                yield return new WaitForSecondsRealtime(1.0f);
                timespan = GetAdsWaitingTimeSpan();
            }

            _adsTimeWaiting.gameObject.SetActive(false);
            _adsButton.interactable = true;
        }

        private void StopAdsWaitingTimer()
        {
            if (_adsTimeWaitingCoroutine != null)
            {
                StopCoroutine(_adsTimeWaitingCoroutine);
            }
            
            _adsTimeWaiting.gameObject.SetActive(false);
            _adsButton.interactable = true;
        }
        
        /// <summary>
        /// Base product view: binds its button's click to OnPurchaseButtonClicked and fills the
        /// name and price labels from the store-product data entry named by the key.
        /// </summary>
        public class StoreProduct
        {
            protected GameDataEditor.GDEGame_StoreProductData _storeProductGDEData;
            protected string _storeProductID;
            protected UnityEngine.Purchasing.ProductType _productType;
            protected Button _purchaseButton;
            protected GameObject _gameObject;
            protected TextMeshProUGUI _productNameText;
            protected Text _priceText;

            public StoreProduct(GameObject go, string storeProductGDEKey)
            {
                // The data entry is read first because it supplies the store ID that both pricing
                // and purchase use.
                _storeProductGDEData = new GameDataEditor.GDEGame_StoreProductData(storeProductGDEKey);

                _gameObject = go;
                _storeProductID = _storeProductGDEData.storeProductID;

                _purchaseButton = go.GetComponent<Button>();
                // The listener is added once here; subclasses change the click's effect by
                // overriding OnPurchaseButtonClicked.
                _purchaseButton.onClick.AddListener(OnPurchaseButtonClicked);
                
                _productNameText = go.transform.Find("ProductName/Text").GetComponent<TextMeshProUGUI>();
                _priceText = go.transform.Find("ProductPrice/Text").GetComponent<Text>();
            }

            public virtual void Setup()
            {
                SetPriceText();
            }
            
            public virtual void OnPurchaseButtonClicked()
            {
            }

            public void SetActive(bool active)
            {
                _gameObject.SetActive(active);
            }

            public void SetPriceText()
            {
                // Shows whatever IAPHelper returns for this store ID; refreshed each time the shop
                // opens.
                _priceText.text = IAPHelper.GetPriceText(_storeProductID);
            }
        }

        /// <summary>
        /// Currency product: shows the crown amount next to a Gold sprite and buys on every click,
        /// with no ownership check.
        /// </summary>
        public class StoreProductCurrency : StoreProduct
        {
            public StoreProductCurrency(GameObject go, string storeProductGDEKey)
            : base(go, storeProductGDEKey)
            {
                // Setup runs only after the base constructor has found the labels it writes to.
                Setup();
            }

            public override void Setup()
            {
                base.Setup();

                _productNameText.text = string.Format("<sprite name=\"Gold\"> {0}", _storeProductGDEData.crownAmount);
            }
            
            public override void OnPurchaseButtonClicked()
            {
                base.OnPurchaseButtonClicked();
                IAPHelper.BuyProduct(_storeProductID);
            }
        }

        /// <summary>
        /// Package product: a one-time purchase that shows a Purchased mark and disables its button
        /// once owned.
        /// </summary>
        public class StoreProductPackage : StoreProduct
        {
            private string _ncIAPProductID;
            private Transform _purchased;
            private Transform _discount;

            public StoreProductPackage(GameObject go, string storeProductGDEKey)
            : base(go, storeProductGDEKey)
            {
                // Ownership checks in EncryptedStorage use this ID, not the store ID.
                _ncIAPProductID = _storeProductGDEData.IAPProductID;

                _purchased = go.transform.Find("Purchased");
                // Hidden until Setup finds the package owned.
                _purchased.gameObject.SetActive(false);
                
                _discount = go.transform.Find("Discount");

                Setup();
            }

            public override void Setup()
            {
                base.Setup();
                
                // The package also counts as owned when either of two fixed package IDs is
                // recorded as purchased.
                if (EncryptedStorage.IsNCIAPProductPurchased(_ncIAPProductID) || EncryptedStorage.IsNCIAPProductPurchased("IAP_Package_1") || EncryptedStorage.IsNCIAPProductPurchased("IAP_Package_1_DC"))
                {
                    _purchaseButton.interactable = false;

                    _discount.gameObject.SetActive(false);
                    _purchased.gameObject.SetActive(true);
                }
                else
                {
                    // If the package is not owned yet, this listens for a purchase event for this
                    // store ID or either of two fixed package store IDs, and marks the package
                    // purchased when one arrives. Each Setup call adds another subscription.
                    uFrameKernel.Instance.OnEvent<IAPHelper.PurchasedStorePackageProductEvent>()
                        .Where(a => (string.Equals(a.storeProductID, _storeProductID) || string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.package1") || string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.package1dc")))
                        .Subscribe(_ =>
                        {
                            _purchaseButton.interactable = false;

                            _discount.gameObject.SetActive(false);
                            _purchased.gameObject.SetActive(true);
                        });
                }
            }
            
            public override void OnPurchaseButtonClicked()
            {
                base.OnPurchaseButtonClicked();
                // Clicking a package that is already owned buys nothing.
                if (EncryptedStorage.IsNCIAPProductPurchased(_ncIAPProductID) == false)
                {
                    IAPHelper.BuyProduct(_storeProductID);
                }
            }
        }            
    }
}
