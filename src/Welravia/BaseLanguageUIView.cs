/*
 * Builds the language-selection popup. Awake finds five language toggles and a close button by
 * their child paths, and Bind wires each toggle to its handler and the close button to
 * ExecuteClose. The popup opens only when an OpenLanguageUICommand arrives. Each time it becomes
 * active, SetCurrentToggle turns on the toggle that matches Localization.Language. Picking a
 * different language sets Localization.Language to that language's code, saves it under
 * "Key_Language" with ObscuredPrefs and publishes a LanguageChangedEvent carrying the code.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;

namespace Welravia
{
    public class BaseLanguageUIView : BaseLanguageUIViewBase
    {
        private TextMeshProUGUI _textCloseButton;

        private Toggle _toggleKorean;
        private Toggle _toggleEnglish;
        private Toggle _toggleJapanese;

        private Toggle _toggleChineseSimplified;
        private Toggle _toggleChineseTraditional;

        private Button _closeButton;

        protected override void Awake()
        {
            base.Awake();

            // Transform.Find takes a child name or slash-separated path and returns null when
            // nothing matches, so a renamed or moved prefab child makes the next call throw a
            // NullReferenceException.
            Transform content = uiContainer.transform.Find("PnlBackground");

            Transform toggleGroup = content.Find("ToggleGroupLanguage");

            _toggleKorean = toggleGroup.Find("ToggleKorean").GetComponent<Toggle>();
            _toggleEnglish = toggleGroup.Find("ToggleEnglish").GetComponent<Toggle>();
            _toggleJapanese = toggleGroup.Find("ToggleJapanese").GetComponent<Toggle>();

            _toggleChineseSimplified = toggleGroup.Find("ToggleChineseSimplified").GetComponent<Toggle>();
            _toggleChineseTraditional = toggleGroup.Find("ToggleChineseTraditional").GetComponent<Toggle>();

            _closeButton = content.Find("ButtonClose").GetComponent<Button>();
        }

        public override void Bind()
        {
            base.Bind();

            // Each handler receives the toggle's new isOn value, so it runs for both checking and
            // unchecking.
            this.BindToggleToHandler(_toggleKorean, OnKoreanToggleSelected);
            this.BindToggleToHandler(_toggleEnglish, OnEnglishToggleSelected);
            this.BindToggleToHandler(_toggleJapanese, OnJapaneseToggleSelected);

            this.BindToggleToHandler(_toggleChineseSimplified, OnChineseSimplifiedToggleSelected);
            this.BindToggleToHandler(_toggleChineseTraditional, OnChineseTraditionalToggleSelected);

            // Closing only runs ExecuteClose; the chosen language is already saved by the toggle
            // handlers.
            this.BindButtonToHandler(_closeButton, () =>
            {
                BaseLanguageUI.ExecuteClose();
            });
        }

        protected override void Initialize()
        {
            base.Initialize();

            BaseLanguageUI.PopupType = PopupType.OnScreen;
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // No other code path here shows this popup; the subscription is disposed together with
            // the view.
            this.OnEvent<OpenLanguageUICommand>().Subscribe(_ =>
            {
                BaseLanguageUI.ExecuteShow();
            }).DisposeWith(this);
        }

        public override void OnActive()
        {
            base.OnActive();

            // Setting isOn here fires the matching handler, which returns at once because the
            // language is unchanged, so reopening neither saves nor publishes.
            SetCurrentToggle();
        }

        private void SetCurrentToggle()
        {
            // Korean matches either "kr" or "ko", although the Korean handler only ever writes
            // "ko". An unknown code matches no case and leaves every toggle as it was.
            switch (Localization.Language)
            {
                case "kr":
                case "ko":
                    _toggleKorean.isOn = true;
                    break;
                case "en":
                    _toggleEnglish.isOn = true;
                    break;
                case "ja":
                    _toggleJapanese.isOn = true;
                    break;
                case "zhchs":
                    _toggleChineseSimplified.isOn = true;
                    break;
                case "zhcht":
                    _toggleChineseTraditional.isOn = true;
                    break;
            }
        }

        /// <summary>
        /// Handlers fire on both turning on and off; turning off does nothing, and the early return
        /// stops a repeat save and event when the current language is reselected or SetCurrentToggle
        /// sets it on open.
        /// </summary>
        private void OnKoreanToggleSelected(bool active)
        {
            Debug.Log("[OnKoreanToggleSelected] " + active);
            // Example: the language is "kr" and Korean is tapped; the check returns early, so the
            // stored code stays "kr" rather than being rewritten to "ko".
            if (!active || string.Equals(Localization.Language, "kr") || string.Equals(Localization.Language, "ko")) return;

            Localization.Language = "ko";
            // The language is set first, so the saved value and the published value are both read
            // back from Localization.Language and cannot differ.
            ObscuredPrefs.SetString("Key_Language", Localization.Language);
            
            // The event goes out after the save, so the new code is already stored when listeners
            // react to it.
            Publish(new LanguageChangedEvent
            {
                Language = Localization.Language
            });
        }

        /// <summary>
        /// Works the same way as the Korean handler, using the single code "en". The Japanese,
        /// Simplified Chinese and Traditional Chinese handlers below differ only in the code they
        /// compare and write.
        /// </summary>
        private void OnEnglishToggleSelected(bool active)
        {
            Debug.Log("[OnEnglishToggleSelected] " + active);
            if (!active || string.Equals(Localization.Language, "en")) return;

            Localization.Language = "en";
            ObscuredPrefs.SetString("Key_Language", Localization.Language);
            
            Publish(new LanguageChangedEvent
            {
                Language = Localization.Language
            });
        }

        private void OnJapaneseToggleSelected(bool active)
        {
            Debug.Log("[OnJapaneseToggleSelected] " + active);
            if (!active || string.Equals(Localization.Language, "ja")) return;

            Localization.Language = "ja";
            ObscuredPrefs.SetString("Key_Language", Localization.Language);
            
            Publish(new LanguageChangedEvent
            {
                Language = Localization.Language
            });
        }

        private void OnChineseSimplifiedToggleSelected(bool active)
        {
            Debug.Log("[OnChineseSimplifiedToggleSelected] " + active);
            if (!active || string.Equals(Localization.Language, "zhchs")) return;

            Localization.Language = "zhchs";
            ObscuredPrefs.SetString("Key_Language", Localization.Language);
            
            Publish(new LanguageChangedEvent
            {
                Language = Localization.Language
            });
        }

        private void OnChineseTraditionalToggleSelected(bool active)
        {
            Debug.Log("[OnChineseTraditionalToggleSelected] " + active);
            if (!active || string.Equals(Localization.Language, "zhcht")) return;

            Localization.Language = "zhcht";
            ObscuredPrefs.SetString("Key_Language", Localization.Language);
            
            Publish(new LanguageChangedEvent
            {
                Language = Localization.Language
            });
        }
    }
}
