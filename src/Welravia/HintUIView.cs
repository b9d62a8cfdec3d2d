/*
 * Shows a sliding hint board with the localized hint for the next quest entry. Awake finds the
 * board, its text and its toggle button, and starts the board hidden. Bind wires the toggle.
 * SubscribeEvent listens for language, show-hint, IAP quest and time-shift events, plus one event
 * in debug builds only. Most quest-changing events hide the board with its object disabled and
 * then refresh the text. Loading save data restores the board's state from the save's
 * isUsingTeatime flag, which is read through the record created in Initialize.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DoozyUI;
using PixelCrushers.DialogueSystem;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;

namespace Welravia
{
	public class HintUIView : HintUIViewBase
    {
        private Transform _hintBoard;
        private TextMeshProUGUI _hintText;
        /// <summary>
        /// Drives the show and hide animations, and its isVisible flag decides what the toggle
        /// does.
        /// </summary>
        private UIElement _hintUIElement;
        private Button _ToggleHintButton;

        /// <summary>
        /// Save-data record for isUsingTeatime; it is null until Initialize runs, and the load and
        /// main-menu handlers read it.
        /// </summary>
        private GameDataEditor.GDEGame_SaveDataData _gdeSaveData;


        protected override void Awake()
        {
            base.Awake();

            _hintBoard = uiContainer.transform.Find("HintBoard");
            _hintUIElement = _hintBoard.GetComponent<UIElement>();

            _hintText = _hintBoard.Find("ImageBackground/TextHint").GetComponent<TextMeshProUGUI>();
            _ToggleHintButton = _hintBoard.Find("ButtonToggleHint").GetComponent<Button>();


            // Starts inactive with isVisible false, so the first toggle click shows the board.
            _hintUIElement.gameObject.SetActive(false);
            _hintUIElement.isVisible = false;
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_ToggleHintButton, () => OnToggleButtonClicked());
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<LanguageChangedEvent>()
                .Subscribe(_ => LocalizeText())
                .DisposeWith(this);

            this.OnEvent<ShowHintUICommand>()
                .Subscribe(_ => ShowHintUI())
                .DisposeWith(this);

            this.OnEvent<IAPQuestEventEvent>()
                .Subscribe(OnIAPQuestEvent)
                .DisposeWith(this);

            this.OnEvent<TimeShiftEvent>()
                .Subscribe(OnTimeShiftEvent)
                .DisposeWith(this);

            // This subscription exists only in debug builds and only for event-type conditions.
            if (Debug.isDebugBuild == true)
            {
                this.OnEvent<EventConditionDataChangedFromDebugEvent>()
                    .Where(a => a.EventConditionType == EventConditionType.Event)
                    .Subscribe(OnEventConditionDataChangedFromDebugEvent)
                    .DisposeWith(this);
            }
        }
        
        protected override void Initialize()
        {
            base.Initialize();

            _gdeSaveData = new GameDataEditor.GDEGame_SaveDataData(GameDataEditor.GDEItemKeys.Game_SaveData_SaveData);
        }

        
        private void LocalizeText()
        {
            // Only a label that already holds a hint is refreshed, so a language change leaves an
            // empty label empty.
            if (string.IsNullOrEmpty(_hintText.text) == false)
            {
                SetHintText();
            }
        }

        private void OnShowButtonClicked()
        {
            ShowHintUI();
        }

        private void OnToggleButtonClicked()
        {
            if (_hintUIElement.isVisible == true)
            {
                HideHintUI();
            }
            else
            {
                ShowHintUI();
            }
        }

        private void ShowHintUI()
        {
            Debug.Log("ShowHintUI");

            // HideHintUI(true) leaves this same object inactive, so it must be reactivated before
            // Show runs.
            if (_hintBoard.gameObject.activeSelf == false)
            {
                Debug.Log("_hintBoard.gameObject.activeSelf : " + _hintBoard.gameObject.activeSelf);
                _hintBoard.gameObject.SetActive(true);
            }

            // Set on every show; the game-to-main-menu handler clears it.
            _hintUIElement.useCustomStartAnchoredPosition = true;
            _hintUIElement.Show(false);
        }

        /// <summary>
        /// With shouldDisable true the board's object ends inactive, and a later ShowHintUI
        /// reactivates it; with false it stays active after Hide.
        /// </summary>
        private void HideHintUI(bool shouldDisable = false)
        {
            Debug.Log("HideHintUI");
            
            Debug.LogFormat("shouldDisable : {0}, gameObject.activeInHierarchy : {1}", shouldDisable, _hintBoard.gameObject.activeInHierarchy);

            // An inactive board is left alone, so hiding twice, or hiding before the first show,
            // does nothing.
            if (_hintBoard.gameObject.activeInHierarchy == false)
            {
                return;
            }

            _hintUIElement.Hide(false, shouldDisable);
            _hintUIElement.gameObject.SetActive(shouldDisable == false);
        }

        private void SetHintText()
        {
            _hintText.text = GetNextQuestHint();
        }
        
        /// <summary>
        /// EventDetailInfo splits the next quest's full name into a main name and an entry number,
        /// and the Lua quest field Entry_{n}_Hint is read; for entry 3, that is Entry_3_Hint.
        /// Returns empty when there is no next quest or the field is empty or nil.
        /// </summary>
        private string GetNextQuestHint()
        {
            string nextQuestFullName = DSHelper.GetNextQuestFullName();

            string hint = string.Empty;

            if (string.IsNullOrEmpty(nextQuestFullName) == false)
            {
                EventDetailInfo eventDetailInfo = new EventDetailInfo(nextQuestFullName);
                
                Debug.Log("Next Quest Full Name : " + eventDetailInfo.FullName);                

                hint = DialogueLua.GetLocalizedQuestField(eventDetailInfo.MainName, string.Format("Entry_{0}_Hint", eventDetailInfo.EntryNum)).AsString;
            
                if ((hint.IsNullOrEmptyOrNil() == true) )
                {
                    return string.Empty;
                }
            }
            else
            {
                return hint;
            }
            
            return hint;
        }
        
        protected override void OnQuestEndEvent(ConversationEvent data)
        {
            base.OnQuestEndEvent(data);

            // Ending events, and IAP events that are completed, leave the board and its text
            // untouched.
            if (data.ConversationInfo.EventDetailInfo.IsEndingEvent() == true)
            {
                return;
            }
            
            if ((data.ConversationInfo.EventDetailInfo.IsIAPEvent() == true) && (data.ConversationInfo.EventDetailInfo.IsCompleted() == true))
            {
                return;
            }
            Debug.Log("eventType : " + data.ConversationType);

            // Hides with the object disabled before the text changes, so the new hint is seen only
            // on the next show.
            HideHintUI(true);
            SetHintText();
        }

        private void OnIAPQuestEvent(IAPQuestEventEvent data)
        {
            // When an IAP quest starts, the hint comes from that quest's first entry instead of
            // the next main quest; any other state falls back to the regular next-quest hint.
            if (data.State == IAPQuestEventState.Start)
            {
                _hintText.text = DialogueLua.GetLocalizedQuestField(data.IAPQuestEventMainName, "Entry_1_Hint").AsString;
            }
            else
            {
                SetHintText();
            }

            Debug.Log("hintText : " + _hintText.text);

            HideHintUI(true);
        }

        private void OnTimeShiftEvent(TimeShiftEvent data)
        {
            HideHintUI(true);
            SetHintText();
        }

        protected override void OnLoadGameDataCompletedEvent()
        {
            base.OnLoadGameDataCompletedEvent();
            
            SetHintText();

            // The board is active only when isUsingTeatime is set, and it is then placed straight
            // at the in-animation's custom position.
            _hintBoard.gameObject.SetActive(_gdeSaveData.isUsingTeatime);
            
            if (_gdeSaveData.isUsingTeatime == true)
            {
                _hintBoard.rectTransform().anchoredPosition3D = _hintUIElement.inAnimations.move.customPosition;
            }
        }

        protected override void OnGameStatusGameToMainMenuChanged(GameStatusChangedEvent data)
        {
            // Cleared whether or not the hint is in use; ShowHintUI sets it again on the next
            // show.
            _hintUIElement.useCustomStartAnchoredPosition = false;
            
            if (_gdeSaveData.isUsingTeatime == false)
            {
                return;
            }
            
            // Hides without disabling, so the object stays active.
            HideHintUI(false);
        }

        private void OnEventConditionDataChangedFromDebugEvent(EventConditionDataChangedFromDebugEvent data)
        {
            // Entry number 0 is ignored; any other changed entry hides and refreshes the hint, as
            // quest events do.
            if (data.EventDetailInfo.EntryNum == 0)
            {
                return;
            }
            HideHintUI(true);
            SetHintText();
        }
    }
}
