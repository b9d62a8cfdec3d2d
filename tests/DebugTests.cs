/*
 * Drives the debug overlay through the scripted host, which spawns prefabs, advances frames and
 * clicks objects by hierarchy path. The tests then read which panel containers are active, what
 * the dashboard texts say and which commands reached subscribers. Tests that use host or root must
 * call StartOverlay first, since it starts the engine, spawns the overlay and caches its view
 * model. The static helpers look objects up by path on every call, so each assertion sees the
 * hierarchy as it stands after the last click or frame. The later tests build bare view subclasses
 * through Make to check the hooks and Execute methods of the generated view bases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using UniRx;
using UnityEngine;
using Xunit;
using Host = Welravia.Example.Host;

namespace Welravia.Tests
{
    public class DebugTests : EngineTest
    {
        /// <summary>
        /// Buttons is a prefix, so appending a select name gives a button path: Buttons + "Data"
        /// gives "DebugUIRoot/DebugBtnContainer/BtnSelectData". Dash is the dashboard's container
        /// and the base for DashTexts and the entry paths.
        /// </summary>
        const string Buttons = "DebugUIRoot/DebugBtnContainer/BtnSelect", Panels = "DebugUIRoot/Panels/", Dash = Panels + "DashBoardDebugUI/UIContainer/";
        /// <summary>
        /// Only these three panels are inspected, and the test expects the last five select buttons
        /// all to show BaseConvenienceDebugUI.
        /// </summary>
        static readonly string[] PanelNames = { "DashBoardDebugUI", "DataDebugUI", "BaseConvenienceDebugUI" };
        /// <summary>
        /// The order sets the index Dashboard() returns: 0 level, 1 chapter, 2 game state, 3 quest,
        /// 4 quest state and 5 quest type. Stone size, stone number, completed count, conversation
        /// title and dialogue ID follow at 6 to 10.
        /// </summary>
        static readonly string[] DashTexts = { "PnlLevel/TextLevel", "PnlChapter/TextChapter", "PnlGameState/TextGameState", "PnlQuestInfo/TextQuest", "PnlQuestInfo/TextQuestState",
            "PnlQuestType/TextQuestType", "PnlStoneSize/TextStoneSize", "PnlStoneNum/TextStoneNum", "PnlCompletedStoneCount/TextCompletedStoneCount", "PnlConversationTitle/TextConversationTitle", "PnlDialogueID/TextDialogueID" };

        Host host;
        DebugUIRootViewModel root;

        void StartOverlay()
        {
            // Clears conversation state that an earlier test may have set, since the last
            // dashboard test sets one, so the conversation fields start empty.
            DialogueManager.StopConversation();
            host = Start();
            host.Run("spawn Prefabs/UI/DebugUIRoot");
            // One frame lets the spawned view bind, so the view model read on the next line is
            // already set.
            host.Run("frame");
            root = Host.Find("DebugUIRoot").GetComponent<DebugUIRootView>().DebugUIRoot;
        }

        /// <summary>
        /// activeInHierarchy is false when any parent is inactive, so an element under a hidden
        /// container reads as hidden.
        /// </summary>
        static bool Shown(string path) { return Host.Find(path).activeInHierarchy; }
        /// <summary>
        /// Joins with commas the names of panels whose UIContainer is active, in PanelNames order,
        /// and gives "" when none is shown.
        /// </summary>
        static string VisiblePanels() { return string.Join(",", PanelNames.Where(p => Shown(Panels + p + "/UIContainer"))); }
        /// <summary>
        /// A null text becomes the string "null", so the assertions can tell an unset field from an
        /// empty one.
        /// </summary>
        static string[] Dashboard() { return DashTexts.Select(p => Host.Find(Dash + p).GetComponent<TMPro.TMP_Text>().text ?? "null").ToArray(); }
        /// <summary>
        /// Gives ten characters, one each for Entry1 to Entry10, with "1" where the entry is shown,
        /// so two shown entries give "1100000000".
        /// </summary>
        static string Entries() { return string.Concat(Enumerable.Range(1, 10).Select(i => Shown(Dash + "PnlQuestEntryContainer/Entry" + i) ? "1" : "0")); }
        /// <summary>
        /// Selecting Data first makes the DashBoard click a real switch even when the dashboard is
        /// already the selected panel, so it is shown anew and reads the current state.
        /// </summary>
        void ShowDashBoard() { host.Run("click " + Buttons + "Data"); host.Run("click " + Buttons + "DashBoard"); }

        [Fact]
        public void RootTogglesItsButtonsAndEachSelectSendsItsCommandShowingItsPanel()
        {
            StartOverlay();
            var sent = new List<string>();
            // Records each command as its type name without "Command", followed by whether root
            // sent it, so SelectDataCommand from root becomes "SelectDataTrue".
            void Hear<T>(Signal<T> signal) where T : ViewModelCommand { signal.Subscribe(c => sent.Add(typeof(T).Name.Replace("Command", "") + (c.Sender == root))); }
            Hear(root.SelectDashBoard); Hear(root.SelectData); Hear(root.SelectConvenience); Hear(root.SelectLuaConsole);
            Hear(root.SelectSequenceConsole); Hear(root.SelectDialogue); Hear(root.SelectLevelSelection);
            // Hides the button container. The Data click that follows lands on a hidden button and
            // must neither show a panel nor send a command, which is checked once the container is
            // toggled back.
            host.Run("click DebugUIRoot/BtnToggleDebugBtnContainer");
            Assert.False(Shown("DebugUIRoot/DebugBtnContainer"));
            host.Run("click " + Buttons + "Data");
            host.Run("click DebugUIRoot/BtnToggleDebugBtnContainer");
            Assert.Equal(new[] { "", "" }, new[] { VisiblePanels(), string.Concat(sent) });

            var seen = new List<string>();
            // Each select is clicked in turn and the visible panels are recorded after it, so the
            // list lines up with the select order.
            foreach (var name in new[] { "DashBoard", "Data", "Convenience", "LuaConsole", "SequenceConsole", "Dialogue", "LevelSelection" })
            {
                host.Run("click " + Buttons + name);
                seen.Add(VisiblePanels());
            }
            Assert.Equal(new[] { "DashBoardDebugUI", "DataDebugUI" }.Concat(Enumerable.Repeat("BaseConvenienceDebugUI", 5)), seen);
            Assert.Equal(new[] { "SelectDashBoardTrue", "SelectDataTrue", "SelectConvenienceTrue", "SelectLuaConsoleTrue", "SelectSequenceConsoleTrue", "SelectDialogueTrue", "SelectLevelSelectionTrue" }, sent);
        }

        [Fact]
        public void DashBoardShowsLevelChapterStatusAndTheQuestInProgressWhenShown()
        {
            StartOverlay();
            // Lua state is set before the dashboard is shown. The next assertion expects the level
            // text still empty, so the dashboard reads the state only when it is shown.
            host.Run("lua Variable['CurLevelName'] = 'Level_18_A'; Variable['Chapter'] = 2; Item['Quest_18'].State = 'active'; Item['Quest_18'].Entry_1_State = 'success'");
            Assert.Equal("", Dashboard()[0]);
            host.Run("click " + Buttons + "DashBoard");
            // Quest_18 active with entry 1 a success gives a completed count of 1. The next
            // assertions expect two entries shown, with their states read back as success and
            // unassigned.
            Assert.Equal(new[] { "Level_18_A", "2", "Normal", "Quest_18", "active", "IAP", "2", "2", "1", "", "" }, Dashboard());
            Assert.Equal("1100000000", Entries());
            Assert.Equal(new[] { "success", "unassigned" }, new[] { 1, 2 }.Select(i => Host.Find(Dash + "PnlQuestEntryContainer/Entry" + i + "/TextEventEntryState").GetComponent<TMPro.TMP_Text>().text));
        }

        [Fact]
        public void DashBoardHidesEntriesWithNoQuestShowsTenAtMostAndTheLineOfAConversation()
        {
            StartOverlay();
            ShowDashBoard();
            // With no quest active, the quest and its state read as null text, which Dashboard
            // turns into "null", while chapter and status show their defaults.
            Assert.Equal(new[] { "", "1", "Normal", "null", "null", "", "", "", "", "", "" }, Dashboard());
            Assert.Equal("0000000000", Entries());

            // The active quest is given twelve entries, yet the next assertions expect exactly ten
            // shown, the number of entry slots.
            host.Run("lua Item['Quest_3'].State = 'active'; Item['Quest_3'].Entry_Count = 12");
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Event\"}");
            // Sets the static conversation state through reflection with a null target. The
            // dashboard is then expected to show the title of conversation 1 and dialogue entry id
            // 7.
            typeof(DialogueManager).GetProperty("CurrentConversationState").SetValue(null, new ConversationState { subtitle = new Subtitle { dialogueEntry = new DialogueEntry { id = 7, conversationID = 1 } } });
            ShowDashBoard();
            // Indices 3, 2, 9 and 10 are quest, game state, conversation title and dialogue ID.
            Assert.Equal(new[] { "Quest_3", "Event", "Quest_1", "7" }, new[] { 3, 2, 9, 10 }.Select(i => Dashboard()[i]));
            Assert.Equal("1111111111", Entries());
            // Clears the conversation state set above so that it does not reach the next test.
            DialogueManager.StopConversation();
        }

        [Fact]
        public void QuestInProgressIsTheFirstActiveQuestAtItsFirstEventNotYetASuccess()
        {
            // Only the engine is started here, and the quest manager is resolved from the kernel
            // container by name.
            host = Start();
            var quests = uFrameKernel.Container.Resolve<ConversationManagerViewModel>("ConversationManager").QuestManager;
            Assert.False(quests.IsOnQuest);
            Assert.Null(quests.CurQuestInfo);
            // Each step adds its Lua to the state left by the steps before it. The expected text
            // is full name, progress type, entry number over entry count, then completed entries.
            // With Quest_2 and Quest_4 active, Quest_2 is chosen and stays at entry 1 after that
            // entry succeeds. Once Quest_2 succeeds, Quest_4 follows, and its failed entry is not
            // counted as completed. Quest_1 then takes over at entry 1 of 2, because only its
            // entry 2 succeeded.
            foreach (var (lua, expected) in new[] {
                ("Item['Quest_4'].State = 'active'; Item['Quest_2'].State = 'active'", "Quest_2_1 ExperimentJournal 1/1 0"),
                ("Item['Quest_2'].Entry_1_State = 'success'", "Quest_2_1 ExperimentJournal 1/1 1"),
                ("Item['Quest_2'].State = 'success'; Item['Quest_4'].Entry_1_State = 'failure'", "Quest_4_1 Ending 1/1 0"),
                ("Item['Quest_1'].State = 'active'; Item['Quest_1'].Entry_2_State = 'success'", "Quest_1_1 Main 1/2 1") })
            {
                host.Run("lua " + lua);
                var info = quests.CurQuestInfo;
                Assert.True(quests.IsOnQuest);
                Assert.Equal(expected, $"{info.FullName} {info.EventProgressType} {info.EntryNum}/{info.EntrySize} {info.GetCompletedEntryCount()}");
            }
        }

        [Fact]
        public void DataPanelSavesResetsAndClearsCrownsAndProducts()
        {
            StartOverlay();
            var sent = new List<string>();
            var events = uFrameKernel.EventAggregator;
            // Only these three commands are recorded, and the two storage reset buttons are
            // expected to send none of them.
            events.GetEvent<SaveAllDataCommand>().Subscribe(_ => sent.Add("save"));
            events.GetEvent<ResetAllDataCommand>().Subscribe(c => sent.Add("reset " + c.DebugMode));
            events.GetEvent<LoadAllDataCommand>().Subscribe(_ => sent.Add("load"));
            // A purchase and a reward are stored first so the resets have something to clear, and
            // the next assertion requires a nonzero balance before the clicks.
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Quest_18");
            EncryptedStorage.ReceiveNonRepeatableProductReward("NR_Reward_Review");
            Assert.NotEqual(0, EncryptedStorage.GetCurrency());
            host.Run("click " + Buttons + "Data");
            // The buttons are clicked in this order: save, game data reset, currency reset,
            // product list reset.
            foreach (var button in new[] { "BtnGameDataSave", "BtnGameDataReset", "BtnCurrencyReset", "BtnAllSavedProductInEncryptedStorageReset" })
                host.Run("click " + Panels + "DataDebugUI/UIContainer/" + button);
            // The four clicks are expected to yield exactly these three commands in this order,
            // with the reset flagged as debug mode.
            Assert.Equal(new[] { "save", "reset True", "load" }, sent);
            Assert.Equal(0, EncryptedStorage.GetCurrency());
            Assert.Equal("", EncryptedStorage.GetPurchasedNCIAPProductList() + EncryptedStorage.GetRewardedNRRewardProductList());
        }

        [Fact]
        public void CollectionsMakeAViewForEachViewModelAddedAndMapPiecesSeedTheirs()
        {
            StartOverlay();
            var panels = Host.Find("DebugUIRoot/Panels").transform;
            var panel = new BaseConvenienceDebugUIViewModel(uFrameKernel.EventAggregator);
            // Adding to Collections makes a view for the panel as the fourth child of Panels,
            // after the three built-in panels. Removing it destroys that view, which Unity applies
            // only after the frame below.
            root.Collections.Add(panel);
            Assert.Equal(4, panels.childCount);
            Assert.Same(panel, panels.GetChild(3).GetComponent<BaseConvenienceDebugUIView>().ViewModelObject);
            root.Collections.Remove(panel);
            host.Run("frame");
            Assert.Equal(3, panels.childCount);

            host.Run("spawn Prefabs/UI/MapUI");
            host.Run("frame");
            var mapView = Host.Find("MapUI").GetComponent<MapUIViewBase>();
            var map = mapView.MapUI;
            // A newly spawned map seeds two pieces: Level_01 unlocked with the player there, and
            // Level_02 with neither.
            Assert.Equal(new[] { (LevelGroup.Level_01, true, true), (LevelGroup.Level_02, false, false) }, map.MapPieceCollection.Select(p => (p.LevelGroup, p.IsUnlocked, p.IsPlayerHere)));
            // The added piece gets its view as the third child of Pieces.
            map.MapPieceCollection.Add(new MapPieceViewModel(uFrameKernel.EventAggregator) { LevelGroup = LevelGroup.Level_03 });
            var pieces = Host.Find("MapUI/UIContainer/Pieces").transform;
            Assert.Equal(LevelGroup.Level_03, ((MapPieceViewModel)pieces.GetChild(2).GetComponent<MapPieceViewBase>().ViewModelObject).LevelGroup);

            var sent = new List<CheckAndUnlockLevelGroupCommand>();
            map.CheckAndUnlockLevelGroup.Subscribe(sent.Add);
            // The bool overload builds a command with that Argument. The second call passes a
            // command with another sender and no Argument, and the expected (false, true) shows
            // that Execute replaces the Sender with the map.
            mapView.ExecuteCheckAndUnlockLevelGroup(true);
            mapView.ExecuteCheckAndUnlockLevelGroup(new CheckAndUnlockLevelGroupCommand { Sender = panel });
            Assert.Equal(new[] { (true, true), (false, true) }, sent.Select(c => (c.Argument, c.Sender == map)));
        }

        /// <summary>
        /// Records each hook call. The constructor makes the player-here binding report only on
        /// change, so the test expects binding to report IsUnlocked but not IsPlayerHere.
        /// </summary>
        class Piece : MapPieceViewBase
        {
            public readonly List<string> calls = new List<string>();
            public Piece() { _IsPlayerHereOnlyWhenChanged = true; }
            public override void IsUnlockedChanged(bool value) { calls.Add("unlocked " + value); }
            public override void IsPlayerHereChanged(bool value) { calls.Add("here " + value); }
            public override void SelectMapPieceExecuted(SelectMapPieceCommand command) { calls.Add("selected " + (command.Sender == MapPiece)); }
        }

        /// <summary>
        /// Records the collection hooks with the name of the view passed in.
        /// </summary>
        class Map : MapUIViewBase
        {
            public readonly List<string> calls = new List<string>();
            public override void MapPieceCollectionAdded(ViewBase view) { calls.Add("added " + view.name); }
            public override void MapPieceCollectionRemoved(ViewBase view) { calls.Add("removed " + view.name); }
        }

        /// <summary>
        /// Creates a view on a new object named after its type. A BaseUIView gets a child "C" as
        /// its uiContainer before setup runs. Setup runs before the frame, so any inspector fields
        /// it writes are in place when the view binds, and the view comes back bound.
        /// </summary>
        static T Make<T>(Action<T> setup = null) where T : ViewBase
        {
            var view = new GameObject(typeof(T).Name).AddComponent<T>();
            if (view is BaseUIView ui) (ui.uiContainer = new GameObject("C")).transform.SetParent(view.transform);
            setup?.Invoke(view);
            Engine.Frame();
            return view;
        }

        [Fact]
        public void BoundHooksRunAtOnceUnlessOnlyWhenChangedAndCollectionHooksFollowTheList()
        {
            Start();
            // _IsUnlocked is seeded true, so binding reports "unlocked True" and setting true
            // again adds nothing. IsPlayerHere reports only when it changes.
            var piece = Make<Piece>(p => p._IsUnlocked = true);
            piece.MapPiece.IsUnlocked = true;
            piece.MapPiece.IsPlayerHere = true;
            piece.ExecuteSelectMapPiece(new SelectMapPieceCommand());
            piece.MapPiece.IsUnlocked = false;
            Assert.Equal(new[] { "unlocked True", "here True", "selected True", "unlocked False" }, piece.calls);

            var map = Make<Map>();
            var vm = new MapPieceViewModel(uFrameKernel.EventAggregator);
            map.MapUI.MapPieceCollection.Add(vm);
            map.MapUI.MapPieceCollection.Remove(vm);
            // Each hook receives the created child view, which is named "MapPiece".
            Assert.Equal(new[] { "added MapPiece", "removed MapPiece" }, map.calls);
        }

        [Fact]
        public void InspectorValuesSeedTheViewModelAndExecuteSendsWithItAsSender()
        {
            Start();
            var events = uFrameKernel.EventAggregator;
            var chapters = new List<List<int>> { new List<int> { 1, 2 } };
            // Inspector fields are written before Make's frame, so binding copies them into the
            // view model, as the tuple below checks. The log view is given an existing view model
            // instead.
            var journal = Make<LondonJournalUIViewBase>(v => { v._SelectedItem = 3; v._ItemIndexByChapterList = chapters; });
            var quests = Make<QuestJournalUIViewBase>(v => v._CurrentQuestGameOrder = 5);
            var letter = new GameObject("Letter");
            var bar = Make<KeywordBarViewBase>(v => { v._MinigameNumber = 2; v._CursiveLetter = letter; });
            var cursor = Make<LetterCursorViewBase>(v => v._IsUframeBindingFinished = true);
            var minigame = Make<ReadLetterMinigameUIViewBase>(v => v._Cursor = cursor);
            var log = Make<QuestLogUIViewBase>(v => v.ViewModelObject = new GameHUDUIViewModel(events));
            // The minigame's Cursor is expected to be the cursor view's own view model.
            Assert.Equal((3, chapters, 5, 2, letter, true, cursor.LetterCursor), (journal.LondonJournal.SelectedItem, journal.LondonJournal.ItemIndexByChapterList,
                quests.QuestJournal.CurrentQuestGameOrder, bar.KeywordBar.MinigameNumber, bar.KeywordBar.CursiveLetter, cursor.LetterCursor.IsUframeBindingFinished, minigame.ReadLetterMinigameUI.Cursor));

            var senders = new List<ViewModel>();
            journal.LondonJournal.Save.Subscribe(c => senders.Add(c.Sender));
            journal.LondonJournal.UnlockLondonJournalItem.Subscribe(c => senders.Add(c.Sender));
            quests.QuestJournal.Reload.Subscribe(c => senders.Add(c.Sender));
            log.GameHUDUI.ShowDirectly.Subscribe(c => senders.Add(c.Sender));
            // Each Execute sets Sender to the view's own view model, even when it is handed a
            // command sent by another model (log.GameHUDUI) or a command with no sender.
            journal.ExecuteSave();
            journal.ExecuteUnlockLondonJournalItem(new UnlockLondonJournalItemCommand { Sender = log.GameHUDUI });
            quests.ExecuteReload(new ReloadCommand());
            log.ExecuteShowDirectly();
            Assert.Equal(new ViewModel[] { journal.LondonJournal, journal.LondonJournal, quests.QuestJournal, log.GameHUDUI }, senders);
        }
    }
}
