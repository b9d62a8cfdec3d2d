/*
 * Shows a clickable HUD badge with a live countdown for a timed promotion. A
 * ShowPromotionHUDCommand supplies the promotion data and shows the view. Activation starts a
 * coroutine that recomputes the remaining time once per real-time second; when that time reaches
 * zero, the coroutine hides the badge and publishes TimeOut and then End. While the view is
 * active, the timer stops when the game status leaves Normal and restarts when it returns. The
 * view closes on a Purchase or TimeOut PromotionEvent, or on a purchase whose product matches
 * compatibilityStoreProductID. Clicking the badge opens PromotionPopupUIView with the same data.
 */
using System;
using System.Collections;
using System.Text;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Welravia;
using Welravia.Scene.World;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

using TMPro;
using UnityStandardAssets.ImageEffects;
using Image = UnityEngine.UI.Image;
using RectTransform = UnityEngine.RectTransform;

namespace Welravia {
    public class PromotionHUDView : PromotionHUDViewBase {
        /// <summary>
        /// Set only by ShowPromotionHUDCommand. The timer and the purchase filter read it, so they
        /// rely on a show command having arrived first.
        /// </summary>
        private GameDataEditor.GDEGame_PromotionData _promotionGDEData;
        
        private Button _hudButton;
        private StringBuilder _updateTimerStringBuilder = new StringBuilder();
        private TextMeshProUGUI _timeRemainingText;
        /// <summary>
        /// StartTimer stops any earlier run through this handle before starting a new one, so each
        /// new countdown replaces the last.
        /// </summary>
        private Coroutine _updateTimerCoroutine;
        
        protected override void Awake() {
            base.Awake();
            
            _hudButton = uiContainer.GetComponent<Button>();
            _timeRemainingText = uiContainer.transform.Find("TextTimeRemaining").GetComponent<TextMeshProUGUI>();
        }
        
        public override void Bind() {
            base.Bind();
            
            this.BindButtonToHandler(_hudButton, OnPromotionHUDButtonClicked);
        }

        protected override void SubscribeEvent() {
            base.SubscribeEvent();
            
            OnEvent<ShowPromotionHUDCommand>().Subscribe(a => {
                _promotionGDEData = a.PromotionGDEData;
                
                ExecuteShow();
            }).DisposeWith(this);
            
            // This view's own TimeOut event also passes this filter, so the HUD closes itself when
            // its countdown ends; the Purchase event from the popup closes it as well.
            OnEvent<PromotionEvent>().Where(_ => BaseUI.IsActive).Where(a => a.PromotionEventState == PromotionEventState.Purchase || a.PromotionEventState == PromotionEventState.TimeOut).Subscribe(_ => {
                ExecuteClose();
            }).DisposeWith(this);
            
            // Compares with compatibilityStoreProductID rather than with the promotion product
            // that the popup buys.
            OnEvent<IAPHelper.PurchasedStorePackageProductEvent>().Where(_ => BaseUI.IsActive).Where(a => string.Equals(a.storeProductID, _promotionGDEData.compatibilityStoreProductID)).Subscribe(_ => {
                ExecuteClose();
            }).DisposeWith(this);
            
            // These two filters split status changes: Normal restarts the countdown from the saved
            // start date, and any other status stops it and hides the text.
            OnEvent<GameStatusChangedEvent>().Where(_ => BaseUI.IsActive).Where(a => a.Status == GameStatus.Normal).Subscribe(_ => {
                StartTimer();
            }).DisposeWith(this);
            
            OnEvent<GameStatusChangedEvent>().Where(_ => BaseUI.IsActive).Where(a => a.Status != GameStatus.Normal).Subscribe(_ => {
                StopTimer();
            }).DisposeWith(this);
        }

        /// <summary>
        /// Each activation restarts the countdown from the stored start date.
        /// </summary>
        public override void OnActive() {
            Setup();
        }
        public override void OnInactive() {
            base.OnInactive();
            
            StopTimer();
            // Hides the button as well, which StopTimer leaves as it is.
            _hudButton.gameObject.SetActive(false);
        }
        /// <summary>
        /// ShowExecuted and CloseExecuted control visibility only through BaseUI.IsActive, and the
        /// event filters above read that same flag.
        /// </summary>
        public override void ShowExecuted(ShowCommand command) {
            if (!BaseUI.IsActive) {
                BaseUI.IsActive = true;
            }
        }
        public override void CloseExecuted(CloseCommand command) {
            BaseUI.IsActive = false;
        }

        private void Setup() {
            StartTimer();
        }
        
        private void StartTimer() {
            if (_updateTimerCoroutine != null) {
                StopCoroutine(_updateTimerCoroutine);
            }
            _updateTimerCoroutine = StartCoroutine(UpdateTimer());
        }
        private IEnumerator UpdateTimer() {
            // The start date comes from ObscuredPrefs as a string in the invariant culture's format;
            // Convert.ToDateTime throws if the key is missing or the format does not parse.
            var promotionStartDateTime = Convert.ToDateTime((ObscuredPrefs.GetString(_promotionGDEData.promotionStartDateOPKey)), CultureInfo.InvariantCulture);
            // The remaining time is recomputed on each tick from the same start date and
            // periodMinute, not reduced by one second per loop.
            var timespan = MMTools.GetTimeRemainingTimespan(promotionStartDateTime, _promotionGDEData.periodMinute);

            _timeRemainingText.gameObject.SetActive(true);
            _hudButton.gameObject.SetActive(true);
            // A timespan of zero or less ends the loop. Days count as hours, so 25h 3m 7s shows as
            // 25:03:07.
            while (timespan.TotalSeconds > double.Epsilon) {
                _updateTimerStringBuilder.Clear();
                _updateTimerStringBuilder.AppendFormat("{0}:{1:D2}:{2:D2}", (int)timespan.TotalHours, timespan.Minutes, timespan.Seconds);
                _timeRemainingText.text = _updateTimerStringBuilder.ToString();
                // WaitForSecondsRealtime ignores Time.timeScale, so the countdown keeps ticking
                // while game time is scaled or paused.
                yield return new WaitForSecondsRealtime(1f);
                
                timespan = MMTools.GetTimeRemainingTimespan(promotionStartDateTime, _promotionGDEData.periodMinute); 
            }
            _timeRemainingText.gameObject.SetActive(false);
            _hudButton.gameObject.SetActive(false);
            // TimeOut is published before End, and it passes this view's own PromotionEvent
            // filter, which closes the view.
            Publish(new PromotionEvent{PromotionEventState = PromotionEventState.TimeOut});
            Publish(new PromotionEvent{PromotionEventState = PromotionEventState.End});
        }
        
        /// <summary>
        /// Hides only the text; the button keeps its current state.
        /// </summary>
        private void StopTimer() {
            if (_updateTimerCoroutine != null) {
                StopCoroutine(_updateTimerCoroutine);
            }
            _timeRemainingText.gameObject.SetActive(false);
        }
        
        private void OnPromotionHUDButtonClicked() {
            Publish(new OpenPromotionPopupUICommand {PromotionGDEData = _promotionGDEData});
        }
    }
}
