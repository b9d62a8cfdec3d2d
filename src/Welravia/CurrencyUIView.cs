/*
 * Shows the player's currency on a button that opens the shop, and animates the number toward the
 * stored value whenever the currency changes. Show and close commands, game-status changes and
 * level-end events decide when it is visible. Each animation starts from the number currently on
 * screen, so a change that arrives mid-count continues from the value shown rather than jumping.
 */
using Kitae;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using TMPro;
using UniRx;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;

namespace Welravia
{
    public class CurrencyUIView : CurrencyUIViewBase
    {
        private Button _currencyUIButton;
        private TextMeshProUGUI _currencyText;
        private Coroutine _countCrownCoroutine;

        protected override void Awake()
        {
            base.Awake();
            _currencyUIButton = uiContainer.transform.Find("ButtonCurrencyUI").GetComponent<Button>();
            _currencyText = _currencyUIButton.transform.Find("TextCurrency").GetComponent<TextMeshProUGUI>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Sets the text from storage at start, so later change handling has a number to parse.
            RefreshCurrnecyUI();
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_currencyUIButton, () => this.Publish(new OpenIAPShopCommand()));
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            this.OnEvent<ShowCurrencyUICommand>()
                .Subscribe((_) => CurrencyUI.ExecuteShow())
                .DisposeWith(this);
            this.OnEvent<CloseCurrencyUICommand>()
                .Subscribe((_) => CurrencyUI.ExecuteClose())
                .DisposeWith(this);
            this.OnEvent<EncryptedStorage.CurrencyChangedEvent>()
                .Subscribe(OnCurrencyChanged)
                .DisposeWith(this);
        }
        
        private void RefreshCurrnecyUI()
        {
            _currencyText.text = EncryptedStorage.GetCurrency().ToString();
        }

        /// <summary>
        /// The step starts at 2 and grows by one each frame. Counting from 0 to 10 shows 2, 5 and
        /// 9, then the final line sets 10.
        /// </summary>
        private IEnumerator CountCrownCoroutine(int oldCrown, int curCrown)
        {
            int rateIncrementGold =  2;
            if (oldCrown < curCrown)
            {
                while (curCrown >= oldCrown + rateIncrementGold)
                {
                    oldCrown += rateIncrementGold++;
                    _currencyText.text = oldCrown.ToString();
                    yield return null;
                }
            }
            else //oldCrown >= curCrown
            {
                // Counting down from 10 to 0 shows 8, 5 and 1, then the final line sets 0. If both
                // values are equal, neither loop runs.
                while (curCrown < oldCrown - rateIncrementGold)
                {
                    oldCrown -= rateIncrementGold++;
                    _currencyText.text = oldCrown.ToString();
                    yield return null;
                }
            }
            // Always ends on the exact target, since the loops stop before a step would pass it.
            oldCrown = curCrown;
            _currencyText.text = oldCrown.ToString();
        }

        private void OnCurrencyChanged(EncryptedStorage.CurrencyChangedEvent command)
        {
            // Only one count animation runs at a time; the new one takes over from the stopped
            // one.
            if(_countCrownCoroutine != null)
            {
                StopCoroutine(_countCrownCoroutine);
            }
            // This relies on the displayed text still being a plain integer written by this view.
            int from = int.Parse(_currencyText.text);
            int to = EncryptedStorage.GetCurrency();

            _countCrownCoroutine = StartCoroutine(CountCrownCoroutine(from ,to));
            // The coin sound plays on every change event, including decreases.
            this.Publish(new PlayUIEffectSoundCommand(){SoundName = "Coins_01"});
        }

        protected override void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusEventChanged(data);
            CurrencyUI.ExecuteClose();
        }

        protected override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusNormalChanged(data);
            CurrencyUI.ExecuteShow();
        }

        protected override void OnGameStatusPopupChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusPopupChanged(data);

            // Entering popup status hides the currency unless the previous status was Ads.
            if (data.PrevStatus != GameStatus.Ads)
                CurrencyUI.ExecuteClose();
        }

        protected override void OnGameStatusGameToMainMenuChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusGameToMainMenuChanged(data);
            CurrencyUI.ExecuteClose();
        }

        protected override void OnLevelEndReadyEvent(LevelEndReadyEvent data)
        {
            base.OnLevelEndReadyEvent(data);
            // Only a level end with state None hides the currency; other states leave it as it is.
            if(data.State == LevelEndType.None)
            {
                CurrencyUI.ExecuteClose();
            }
        }
    }
}
