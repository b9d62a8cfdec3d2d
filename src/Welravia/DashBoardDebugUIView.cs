/*
 * Shows a debug dashboard of the current level, chapter, game status, active quest with up to ten
 * entry states, and the current conversation position. Initialize caches the text components once
 * by looking up named children of panels assigned in the inspector. Each time the view becomes
 * active, IsActiveChanged refreshes every field in one pass. It reads Dialogue System Lua
 * variables and quest fields, the game manager status and the quest manager's current quest info.
 * Nothing updates while the view stays active, so the figures are a snapshot from the moment it
 * was shown.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using UniRx;
using uFrame.ECS;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Commands;
using uFrame.MVVM.Events;
using uFrame.MVVM.Services;
using uFrame.MVVM.Views;
using UnityEngine.Serialization;
using uFrame.MVVM.ViewModels;
using uFrame.ECS.Models;
using System.Runtime.CompilerServices;
using uFrame.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;
using TMPro;

namespace Welravia {
    public class DashBoardDebugUIView : DashBoardDebugUIViewBase {
        /// <summary>
        /// Both view models are resolved by name from the uFrame container, so the registered
        /// instance names must match these strings.
        /// </summary>
        [Inject("GameManager")]
        public GameManagerViewModel gameManager;

        [Inject("ConversationManager")]
        public ConversationManagerViewModel conversationManager;

        /// <summary>
        /// Panels assigned in the inspector; each must contain a child with the exact name that
        /// Initialize looks up.
        /// </summary>
        public Transform pnlLevel;
        public Transform pnlChapter;
        public Transform pnlGameState;
        public Transform pnlPlayerState;

        TextMeshProUGUI _textLevel;
        TextMeshProUGUI _textChapter;
        TextMeshProUGUI _textGameState;

        public Transform pnlQuestInfo;
        /// <summary>
        /// Must hold at least ten children in order, one per quest entry slot, because
        /// SetQuestEntry indexes children 0 to 9 and GetChild throws on a missing index.
        /// </summary>
        public Transform pnlQuestEntryContainer;

        public Transform pnlConversationTitle;
        public Transform pnlDialogueID;
        public Transform pnlQuestType;
        public Transform pnlStoneSize;
        public Transform pnlStoneNum;
        public Transform pnlCompletedStoneCount;

        TextMeshProUGUI _textQuest;
        TextMeshProUGUI _textQuestState;

        TextMeshProUGUI _textConversationTitle;
        TextMeshProUGUI _textDialogueID;
        TextMeshProUGUI _textQuestType;
        TextMeshProUGUI _textStoneSize;
        TextMeshProUGUI _textStoneNum;
        TextMeshProUGUI _textCompletedStoneCount;

        /// <summary>
        /// Runs the base setup first, then caches each label by finding a child of its panel by
        /// exact name and taking its TextMeshProUGUI. A renamed or missing child makes Find return
        /// null and the GetComponent call throw, so the scene's object names and these strings must
        /// stay in step.
        /// </summary>
        protected override void Initialize()
		{
            base.Initialize();
            _textLevel = pnlLevel.Find("TextLevel").GetComponent<TextMeshProUGUI>();
            _textChapter = pnlChapter.Find("TextChapter").GetComponent<TextMeshProUGUI>();
            _textGameState = pnlGameState.Find("TextGameState").GetComponent<TextMeshProUGUI>();

            _textQuest = pnlQuestInfo.Find("TextQuest").GetComponent<TextMeshProUGUI>();
            _textQuestState = pnlQuestInfo.Find("TextQuestState").GetComponent<TextMeshProUGUI>();

            _textConversationTitle = pnlConversationTitle.Find("TextConversationTitle").GetComponent<TextMeshProUGUI>();
            _textDialogueID = pnlDialogueID.Find("TextDialogueID").GetComponent<TextMeshProUGUI>();
            _textQuestType = pnlQuestType.Find("TextQuestType").GetComponent<TextMeshProUGUI>();

            _textStoneSize = pnlStoneSize.Find("TextStoneSize").GetComponent<TextMeshProUGUI>();
            _textStoneNum = pnlStoneNum.Find("TextStoneNum").GetComponent<TextMeshProUGUI>();
            _textCompletedStoneCount = pnlCompletedStoneCount.Find("TextCompletedStoneCount").GetComponent<TextMeshProUGUI>();
        }

        public override void IsActiveChanged(bool value)
		{
            base.IsActiveChanged(value);

            // Refreshes only on activation; hiding the view leaves its text untouched until it is
            // shown again.
            if (value)
            {
                SetupDashBoardDebugUIData();
            }  
        }

        void SetupDashBoardDebugUIData()
		{
            SetLevelName();
            SetChapter();
            SetGameState();

            SetCurrentGameQuest();
            SetQuestInfo();
        }

        void SetLevelName()
		{
            _textLevel.text = DialogueLua.GetVariable("CurLevelName").AsString;
        }

        void SetChapter()
		{
            _textChapter.text = DialogueLua.GetVariable("Chapter").AsString;
        }

        void SetGameState()
		{
            // Shows the enum member name of the current game status.
            _textGameState.text = gameManager.GameStatus.ToString();
        }

        void SetCurrentGameQuest()
        {
            Debug.Log("SetCurrentGameQuest");

            // The quest name comes from the quest manager's current quest info, while the state
            // comes from the Dialogue System quest table keyed by that name, so both must use the
            // same quest name.
            if (conversationManager.QuestManager.IsOnQuest)
            {
                _textQuest.text = conversationManager.QuestManager.CurQuestInfo.MainName;
                _textQuestState.text = DialogueLua.GetQuestField(_textQuest.text, "State").AsString;
            }
            else
            {
                // Clearing the quest label is what tells SetQuestEntry to hide every entry slot,
                // since it tests that label for null or empty.
                _textQuest.text = null;
                _textQuestState.text = null;
            }

            // Called only after the quest label is written, because SetQuestEntry uses that
            // label's text as the quest name for every lookup.
            SetQuestEntry();
        }

        void SetQuestEntry()
		{
            Debug.Log("SetQuestEntry : " + _textQuest.text);

            if (string.IsNullOrEmpty(_textQuest.text))
            {
                // Slots are numbered 1 to 10 to match the Lua field names Entry_1_State onward;
                // the child index is the slot number minus one.
                for (int i = 1; i <= 10; i++)
                {
                    var entry = pnlQuestEntryContainer.GetChild(i - 1);
                    entry.gameObject.SetActive(false);
                }
            }
			else
			{
                // Example: a quest with 3 entries shows slots 1 to 3 with Entry_1_State to
                // Entry_3_State and hides slots 4 to 10; a quest with more than 10 entries shows
                // only the first ten.
                int questEntryCount = QuestLog.GetQuestEntryCount(_textQuest.text);
                for (int i = 1; i <= 10; i++)
                {
                    var entry = pnlQuestEntryContainer.GetChild(i - 1);
                    if (i <= questEntryCount)
                    {
                        entry.gameObject.SetActive(true);
                        // Each slot object must contain a child named TextEventEntryState with a
                        // TextMeshProUGUI component.
                        var textEntryState = entry.Find("TextEventEntryState").GetComponent<TextMeshProUGUI>();
                        textEntryState.text = DialogueLua.GetQuestField(_textQuest.text, $"Entry_{i}_State").AsString;
                    }
                    else
                    {
                        entry.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the conversation and quest-progress labels; each falls back to an empty string
        /// when its source is absent.
        /// </summary>
        void SetQuestInfo()
        {
            var questInfo = conversationManager.QuestManager.CurQuestInfo;

            // The title is read only while the status is GameStatus.Event: the current subtitle's
            // conversation ID is looked up in the master database. In any other status the label
            // is cleared.
            _textConversationTitle.text = gameManager.GameStatus == GameStatus.Event ? DialogueManager.MasterDatabase.GetConversation(DialogueManager.CurrentConversationState.subtitle.dialogueEntry.conversationID).Title : string.Empty;
            _textDialogueID.text = gameManager.GameStatus == GameStatus.Event ? $"{DialogueManager.CurrentConversationState.subtitle.dialogueEntry.id}" : string.Empty;
            // A null current quest info blanks the type, entry size, completed count and entry
            // number labels together.
            _textQuestType.text = questInfo == null ? string.Empty : $"{questInfo.EventProgressType}";
            _textStoneSize.text = questInfo == null ? string.Empty : $"{questInfo.EntrySize}";
            _textCompletedStoneCount.text = questInfo == null ? string.Empty : $"{questInfo.GetCompletedEntryCount()}";
            _textStoneNum.text = questInfo == null ? string.Empty : $"{questInfo.EntryNum}";

            // The dialogue ID is assigned a second time here, now based on whether a conversation
            // state exists rather than on game status, so this line's result is what stays on
            // screen.
            _textDialogueID.text = DialogueManager.CurrentConversationState != null ? $"{DialogueManager.CurrentConversationState.subtitle.dialogueEntry.id}" : string.Empty;
        }
    }
}
