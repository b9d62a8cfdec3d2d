/*
 * Shows a popup for a crown event whose data arrives with an open command, displays the crown
 * reward, and either lets the player collect it or counts down the time left. The command handler
 * stores the event data before showing the view, and activation reads that data in Setup, so the
 * popup depends on the command having arrived first. While the goal is not met, a coroutine
 * refreshes the countdown once per real-time second until no time remains, and deactivation stops
 * it. Collecting adds the reward to stored currency, then disables the button and publishes a
 * reward event followed by an end event.
 */
using Kitae;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using TMPro;
using GameDataEditor;
using System.Text;
using System.Globalization;
using Welravia.Utils.Extensions;
using UniRx;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;

namespace Welravia
{
    public class CrownEventPopupUIView : CrownEventPopupUIViewBase
    {
        private Button _receiveButton;
        private TextMeshProUGUI _crownText;
        private Transform _timeRemaining;
        private TextMeshProUGUI _timeRemainingText;
        private Coroutine _updateTimerCoroutine;
        private Image _disableButtonImage;
        GDEGame_CrownEventData _crownEventGDEData;
        private Button _closeButton;

        protected override void Awake()
        {
            base.Awake();
            
            _timeRemaining = uiContainer.transform.Find("PanelBackground/TimeRemaining");
            _timeRemainingText = _timeRemaining.Find("TextTimeRemaining").GetComponent<TextMeshProUGUI>();
            _receiveButton = uiContainer.transform.Find("PanelBackground/ReceiveButton").GetComponent<Button>();
            _crownText = _receiveButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            _disableButtonImage = _receiveButton.transform.Find("ImageDisable").GetComponent<Image>();
            _closeButton = uiContainer.transform.Find("PanelBackground/CloseButton").GetComponent<Button>();
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_receiveButton, OnReceiveButtonClicked);
            this.BindButtonToHandler(_closeButton, ExecuteClose);
        }
        
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<OpenCrownEventPopupUICommand>()
                .Subscribe((data) =>
                {
                    // Stored before ExecuteShow so that Setup, run from OnActive, reads this
                    // event's data and not an earlier one.
                    _crownEventGDEData = data.CrownEventGDEData;
                    ExecuteShow();
                }).DisposeWith(this);
        }

        public override void OnActive()
        {
            base.OnActive();
            Setup();
            this.Publish(new ShowCurrencyUICommand());
            
        }

        public override void OnInactive()
        {
            base.OnInactive();
            StopTimer();
        }

        private void Setup()
        {
            _crownText.text = string.Format("<sprite name=\"Gold\"> {0}", _crownEventGDEData.rewardCrown);
            // The button is pressable only when the goal was achieved; otherwise its disable
            // overlay is shown and the countdown runs instead.
            SetReceiveButtonInteractable(_crownEventGDEData.didAchieveGoal);

            if (!_crownEventGDEData.didAchieveGoal)
            {
                StartTimer();
            }
        }

        private void StartTimer()
        {
            // Any countdown already running is stopped first, so two coroutines never write the
            // same text.
            if(_updateTimerCoroutine != null)
            {
                StopCoroutine(_updateTimerCoroutine);
            }
            _updateTimerCoroutine = StartCoroutine(UpdateTimer());
        }

        private IEnumerator UpdateTimer()
        {
            // Remaining time comes from the start date, parsed with the invariant culture, and the
            // period in minutes. It is recomputed after each wait rather than counted down, so the
            // display follows the clock.
            TimeSpan timespan = MMTools.GetTimeRemainingTimespan(Convert.ToDateTime(_crownEventGDEData.crownEventStartDate, CultureInfo.InvariantCulture) ,_crownEventGDEData.periodMinute);
            var sb = new StringBuilder();
            _timeRemaining.gameObject.SetActive(true);
            
            // The loop ends once the remaining time is zero or negative, and the panel is then
            // hidden.
            while (timespan.TotalSeconds > double.Epsilon)
            {
                // With 1 day, 2 hours, 3 minutes and 4 seconds left, the text reads 26:03:04.
                sb.Clear();
                // Whole hours, days included, then minutes and seconds.
                sb.AppendFormat("{0}:{1:D2}:{2:D2}",(int)timespan.TotalHours,timespan.Minutes,timespan.Seconds);
                _timeRemainingText.text = sb.ToString();
                // Real-time waiting ignores Time.timeScale, so the countdown keeps moving while
                // the game is paused that way.
                yield return new WaitForSecondsRealtime(1f);
                timespan = MMTools.GetTimeRemainingTimespan(Convert.ToDateTime(_crownEventGDEData.crownEventStartDate, CultureInfo.InvariantCulture) ,_crownEventGDEData.periodMinute);
            }
            
            _timeRemaining.gameObject.SetActive(false);
        }

        private void StopTimer()
        {
            if(_updateTimerCoroutine != null)
            {
                StopCoroutine(_updateTimerCoroutine);
            }
            // The panel is hidden even when no countdown was ever started, as when the goal was
            // already met.
            _timeRemaining.gameObject.SetActive(false);
        }
        
        private void OnReceiveButtonClicked()
        {
            // The reward flag is set and saved only when the currency increase reports success.
            // The timer stop, button disable and both events follow either way.
            if(EncryptedStorage.IncreaseCurrency(_crownEventGDEData.rewardCrown))
            {
                _crownEventGDEData.didGetReward = true;
                GameDataEditor.GDEDataManager.Save();
            }
            StopTimer();
            SetReceiveButtonInteractable(false);
            // GetReward carries the event data; End is sent afterwards with no data attached.
            this.Publish(new CrownEventEvent{
                CrownEventState = CrownEventState.GetReward,
                CrownEventGDEData = _crownEventGDEData
            });
            this.Publish(new CrownEventEvent{
                CrownEventState = CrownEventState.End,
            });
        }

        private void SetReceiveButtonInteractable(bool active)
        {
            _receiveButton.interactable = active;
            // The overlay is visible exactly when the button cannot be pressed.
            _disableButtonImage.gameObject.SetActive(!active);
        }

    }
}
