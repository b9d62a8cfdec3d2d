/*
 * Shows a quest prompt when a ShowQuestPopupUICommand arrives. It fills the header and footer from
 * the localized Dialogue System quest fields EventName and TriggerDescription, picks the
 * book-button sprite by quest name, wires both buttons, plays the "pen" sound and shows the popup.
 * The book button runs OkCallback and then closes. The cancel button starts a coroutine that may
 * move the player to a cancel position and then restores the previous status, and it also closes
 * the popup. Activation publishes Popup status and pushes OnCloseButtonClicked onto the depth
 * stack; deactivation pops it.
 */
using PixelCrushers.DialogueSystem;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using uFrame.Kernel;

namespace Welravia
{
    public class BaseQuestPopupUIView : BaseQuestPopupUIViewBase
    {
        public enum QuestPopupState
        {
            None = 0,
            Show,
            Ok,
            Cancel
        }

        private TextMeshProUGUI _headerQuestText;
        private TextMeshProUGUI _footerQuestText;
        private Button _bookButton;
        private Button _cancelButton;
        private Image _bookButtonImage;

        protected override void Awake()
        {
            base.Awake();

            _headerQuestText = uiContainer.transform.Find("TextHeader").GetComponent<TextMeshProUGUI>();
            _footerQuestText = uiContainer.transform.Find("TextFooter").GetComponent<TextMeshProUGUI>();
            _bookButton = uiContainer.transform.Find("BtnBook").GetComponent<Button>();
            _bookButtonImage = _bookButton.GetComponent<Image>();
            _cancelButton = uiContainer.transform.Find("BtnCancel").GetComponent<Button>();
        }

        protected override void Initialize()
        {
            base.Initialize();

            BaseQuestPopupUI.PopupType = PopupType.OnScreen;
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<ShowQuestPopupUICommand>().Subscribe(ShowQuestPopup).DisposeWith(this);
        }

        public override void OnActive()
        {
            Publish(new GameStatusChangeCommand
            {
                NextStatus = GameStatus.Popup
            });
            // The pushed action restores the previous status before closing, which a plain
            // ExecuteClose would not do.
            Publish(new UIDepthChangedEvent(UIDepthChangeType.Push, OnCloseButtonClicked));


            // Moving to the last sibling draws this popup above the other UI elements under the
            // same parent.
            transform.rectTransform().SetAsLastSibling();
        }

        public override void OnInactive()
        {
            Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop, null));
        }

        private void ShowQuestPopup(ShowQuestPopupUICommand command)
        {
            // Both texts are quest fields looked up by the quest's MainName in the current
            // language.
            _headerQuestText.text = DialogueLua.GetLocalizedQuestField(command.QuestInfo.MainName, "EventName").AsString;

            _footerQuestText.text = DialogueLua.GetLocalizedQuestField(command.QuestInfo.MainName, "TriggerDescription").AsString;

            SetBookButtonImage(command.QuestInfo.MainName);

            SetButtonCallback(
                command.OkCallback,
                
                () => StartCoroutine(OnTriggerWindowCancelCoroutine(command.QuestInfo.MainName))
            );

            Publish(new PlayUIEffectSoundCommand
            {
                SoundName = "pen"
            });

            ExecuteShow();
        }

        private void SetButtonCallback(UnityAction okCallback, UnityAction cancelCallback)
        {
            _bookButton.onClick.RemoveAllListeners();

            if (okCallback != null)
            {
                // Here the caller's callback is registered before ExecuteClose, the reverse of the
                // order used by the modal popup's buttons.
                _bookButton.onClick.AddListener(okCallback);
            }

            _bookButton.onClick.AddListener(ExecuteClose);

            _bookButton.gameObject.SetActive(true);

            _cancelButton.onClick.RemoveAllListeners();

            if (cancelCallback != null)
            {
                _cancelButton.onClick.AddListener(cancelCallback);
            }

            _cancelButton.onClick.AddListener(ExecuteClose);

            _cancelButton.gameObject.SetActive(true);
        }

        IEnumerator OnTriggerWindowCancelCoroutine(string questMainName)
        {
            Debug.Log("[OnTriggerWindowCancel]");

            // Example: quest "Quest_3" looks for the position object "QuestCancel_Quest_3". If
            // none is found, the player is not moved but the status is still restored.
            string cancelPosName = "QuestCancel_" + questMainName;

            GameObject goCancelPos = MMTools.GetObject(ObjectType.Position_QuestCancel, cancelPosName);

            if (goCancelPos != null)
                yield return StartCoroutine(MMHelper.ReturnPlayerToPos(goCancelPos.transform));

            // The popup type is fixed to OnScreen here rather than read from the view model.
            Publish(new GameStatusChangeToPrevStatusCommand
            {
                PrevPopupType = PopupType.OnScreen
            });
        }

        private void SetBookButtonImage(string questMainName)
        {
            Debug.Log("questMainName : " + questMainName);
            // "Quest_0" gets the first-page sprite, with its own variant for "zhchs". "Quest_17"
            // gets the last-page sprite, and every other name gets the intermediate one.
            if(questMainName == "Quest_0")
            {
                _bookButtonImage.sprite = Localization.Language != "zhchs" ?
                ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Game_Sprite_Sprite_UI_QuestPopup_BookFullFirst, ResourceManager.CacheLifeTime.None) : 
                ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Game_Sprite_Sprite_UI_QuestPopup_BookFullFirst_zhchs, ResourceManager.CacheLifeTime.None);
            }
            else if(questMainName == "Quest_17")
            {
                _bookButtonImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Game_Sprite_Sprite_UI_QuestPopup_BookFullLast, ResourceManager.CacheLifeTime.None);
            }
            else
            {
                _bookButtonImage.sprite = ResourceManager.GetSpriteByGDEKey(GameDataEditor.GDEItemKeys.Game_Sprite_Sprite_UI_QuestPopup_BookFullIntermediate, ResourceManager.CacheLifeTime.None);
            }
                
        }

        /// <summary>
        /// Serves as the back action pushed onto the depth stack in OnActive.
        /// </summary>
        private void OnCloseButtonClicked()
        {
            Publish(new GameStatusChangeToPrevStatusCommand
            {
                PrevPopupType = BasePopupUI.PopupType
            });


            ExecuteClose();
        }
    }
}
