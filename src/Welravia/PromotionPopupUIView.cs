/*
 * Runs the purchase popup for a promotion. An OpenPromotionPopupUICommand stores the promotion
 * data and shows the view only through the success path of an internet check. On activation the
 * view fills in the regular and promotional prices from IAPHelper and starts a per-second
 * countdown like the HUD's, which only hides its panel when time runs out. Purchase calls
 * IAPHelper.BuyProduct with promotionStoreProductID. The matching
 * PurchasedStorePackageProductEvent then stops the timer, locks the button under the purchased
 * image, and publishes Purchase and then End, and the Purchase event also closes the HUD.
 */
using System;
using System.Collections;
using System.Text;
using System.Globalization;
using Welravia;
using Welravia.Scene.World;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

using DG.Tweening;
using TMPro;
using Image = UnityEngine.UI.Image;
using RectTransform = UnityEngine.RectTransform;

namespace Welravia {
    public class PromotionPopupUIView : PromotionPopupUIViewBase {
        private Button _purchaseButton;
        /// <summary>
        /// A child of the purchase button; SetPurchaseButtonInteractable shows it exactly when the
        /// button is not interactable.
        /// </summary>
        private Transform _purchasedImage;
        private Button _closeButton;

        private Transform _timeRemaining;
        private TextMeshProUGUI _timeRemainingText;
        private StringBuilder _updateTimerStringBuilder = new StringBuilder();
        private Coroutine _updateTimerCoroutine;
        
        private Text _originPriceText;
        private Text _specialPriceText;
        
        /// <summary>
        /// Replaced on each open command; SetPrice, the timer and the purchase filter all read it.
        /// </summary>
        private GameDataEditor.GDEGame_PromotionData _promotionGDEData;
        
        protected override void Awake() {
            base.Awake();
            
            _timeRemaining = uiContainer.transform.Find("PanelBackground/Bottom/TimeRemaining");
            _timeRemainingText = _timeRemaining.Find("TextTimeRemaining").GetComponent<TextMeshProUGUI>();
            _purchaseButton = uiContainer.transform.Find("PanelBackground/Bottom/PurchaseButton").GetComponent<Button>();
            // The purchased image is found under the purchase button rather than under the panel,
            // so it sits with the button in the layout.
            _purchasedImage = _purchaseButton.transform.Find("ImagePurchased");
            _closeButton = uiContainer.transform.Find("PanelBackground/CloseButton").GetComponent<Button>();
            _originPriceText = uiContainer.transform.Find("PanelBackground/Top/Price/StorePrice/Price/Text").GetComponent<Text>();
            _specialPriceText = uiContainer.transform.Find("PanelBackground/Top/Price/SpecialPrice/Price/Text").GetComponent<Text>();
        }
        
        public override void Bind() {
            base.Bind();
            
            this.BindButtonToHandler(_purchaseButton, OnPurchaseButtonClicked);
            this.BindButtonToHandler(_closeButton, ExecuteClose);
        }

        protected override void SubscribeEvent() {
            base.SubscribeEvent();
            
            OnEvent<OpenPromotionPopupUICommand>().Subscribe(a => {
                _promotionGDEData = a.PromotionGDEData;

                // ExecuteShow is passed as the first callback to ValidateInternetConnect and null
                // as the second, so the popup opens only through that first callback, although the
                // data is stored either way.
                StartCoroutine(AutoSingletonManager<MMHelper>.Instance.ValidateInternetConnect(
                    () => ExecuteShow(), null));
            }).DisposeWith(this);
            
            // Unlike the HUD, this matches promotionStoreProductID, the product this popup buys,
            // and reacts only while the popup is active.
            OnEvent<IAPHelper.PurchasedStorePackageProductEvent>().Where(_ => BaseUI.IsActive).Where(a => string.Equals(a.storeProductID, _promotionGDEData.promotionStoreProductID)).Subscribe(_ => {
                OnPurchasedPromotionProduct();
            }).DisposeWith(this);
        }

        protected override void Initialize() {
            base.Initialize();
            
            PromotionPopupUI.PopupType = PopupType.OnScreen;
        }

        /// <summary>
        /// Prices and timer are refreshed on each activation, so reopening the popup shows the
        /// current price texts.
        /// </summary>
        public override void OnActive() {
            base.OnActive();
            
            Setup();
        }
        public override void OnInactive() {
            base.OnInactive();
            
            StopTimer();
        }

        private void Setup() {
            SetPrice();
            StartTimer();
        }

        private void SetPrice() {
            // comparisonStoreProductID supplies the regular price shown for comparison, and
            // promotionStoreProductID supplies the special price.
            _originPriceText.text = IAPHelper.GetPriceText(_promotionGDEData.comparisonStoreProductID);
            _specialPriceText.text = IAPHelper.GetPriceText(_promotionGDEData.promotionStoreProductID);
        }
        
        private void StartTimer() {
            if (_updateTimerCoroutine != null) {
                StopCoroutine(_updateTimerCoroutine);
            }
            _updateTimerCoroutine = StartCoroutine(UpdateTimer());
        }
        /// <summary>
        /// Same countdown as the HUD's, using total hours, so 1 day 2 h 5 m 9 s shows as 26:05:09.
        /// At zero it only hides the panel and publishes nothing, which leaves the timeout events
        /// to the HUD.
        /// </summary>
        private IEnumerator UpdateTimer() {
            var promotionStartDateTime = Convert.ToDateTime((CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(_promotionGDEData.promotionStartDateOPKey)), CultureInfo.InvariantCulture);
            var timespan = MMTools.GetTimeRemainingTimespan(promotionStartDateTime, _promotionGDEData.periodMinute);

            _timeRemaining.gameObject.SetActive(true);
            while (timespan.TotalSeconds > double.Epsilon) {
                _updateTimerStringBuilder.Clear();
                _updateTimerStringBuilder.AppendFormat("{0}:{1:D2}:{2:D2}", (int)timespan.TotalHours, timespan.Minutes, timespan.Seconds);
                _timeRemainingText.text = _updateTimerStringBuilder.ToString();
                yield return new WaitForSecondsRealtime(1f);
                
                timespan = MMTools.GetTimeRemainingTimespan(promotionStartDateTime, _promotionGDEData.periodMinute); 
            }

            _timeRemaining.gameObject.SetActive(false);
        }
        
        private void StopTimer() {
            if (_updateTimerCoroutine != null) {
                StopCoroutine(_updateTimerCoroutine);
            }
            // Stopping hides the whole TimeRemaining panel, not just its text.
            _timeRemaining.gameObject.SetActive(false);
        }

        private void OnPurchaseButtonClicked() {
            // The button is not locked here; it is disabled only when the purchase event for this
            // product arrives.
            IAPHelper.BuyProduct(_promotionGDEData.promotionStoreProductID);
        }
        
        private void OnPurchasedPromotionProduct() {
            StopTimer();
            SetPurchaseButtonInteractable(false);
            // Purchase is published before End, and the HUD's PromotionEvent filter closes the HUD
            // on Purchase.
            Publish(new PromotionEvent{PromotionEventState = PromotionEventState.Purchase});
            Publish(new PromotionEvent{PromotionEventState = PromotionEventState.End});
        }
        
        /// <summary>
        /// Keeps the button and the purchased image in opposite states: false disables the button
        /// and shows the image.
        /// </summary>
        private void SetPurchaseButtonInteractable(bool active) {
            _purchaseButton.interactable = active;
            _purchasedImage.gameObject.SetActive(!active);
        }
    }
}
