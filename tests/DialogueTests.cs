/*
 * Exercises the Dialogue System database and its Lua environment as the game reads them. The tests
 * cover variables, quest, actor and location fields, localized fields, the quest ordering helpers,
 * the paid episode flag, save data and sequencer commands. The constructor reverts the database to
 * its default and clears the language. xUnit builds a new instance per test, so each test starts
 * from the default Lua state. SequencerCommandProbe is the component the sequencer adds for a
 * "Probe(...)" step, since the Dialogue System maps a command name X to a class SequencerCommandX,
 * and it stores its parsed parameters in fields the tests read.
 */
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;
using Xunit;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandProbe : SequencerCommand
    {
        public string first, missing;
        public int number, fallback;
        public float timer;
        void Start()
        {
            first = GetParameter(0);
            number = GetParameterAsInt(1);
            // Parameters 2 and 3 are absent in the tests, so 9 and 7 are the defaults returned.
            // Parameter 4 has no default and reads as null.
            timer = GetParameterAsFloat(2, 9f);
            fallback = GetParameterAsInt(3, 7);
            missing = GetParameter(4);
        }
        /// <summary>
        /// A probe whose first parameter is "stop" ends itself on its first Update, which removes
        /// the component.
        /// </summary>
        void Update() { if (first == "stop") Stop(); }
    }
}

namespace Welravia.Tests
{
    public class DialogueTests : EngineTest
    {
        public DialogueTests()
        {
            DialogueManager.ResetDatabase(DatabaseResetOptions.RevertToDefault);
            // An empty language selects the default-language text of localized fields.
            Localization.Language = "";
        }

        [Fact]
        public void StoryStateQuestsActorsAndLocationsLiveInLua()
        {
            Lua.Run("Variable[\"Chapter\"] = 3");
            Assert.True(Lua.IsTrue("Variable[\"Chapter\"] >= 3"));
            Assert.False(Lua.IsTrue("Variable[\"Chapter\"] >= 4"));
            // A blank condition counts as true.
            Assert.True(Lua.IsTrue(" "));
            Assert.Equal(3, DialogueLua.GetVariable("Chapter").AsInt);
            // An unset variable reads as the text "nil", not as null or empty.
            Assert.Equal("nil", DialogueLua.GetVariable("NoSuchVariable").AsString);

            // The location's load condition is Lua code kept as a field, and it turns true once
            // Quest_1 succeeds.
            var condition = DialogueLua.GetLocationField("Level_03_A", "SceneLoadCondition").AsString;
            Assert.False(Lua.IsTrue(condition));
            QuestLog.SetQuestState("Quest_1", QuestState.Success);
            Assert.True(Lua.IsTrue(condition));
            Assert.Equal("success", DialogueLua.GetQuestField("Quest_1", "State").AsString);
            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Quest_1"));
            Assert.Equal(4, DialogueLua.GetQuestField("Quest_3", "QuestGameOrder").AsInt);

            Assert.Equal("Utterson", DialogueLua.GetActorField("Player", "CharacterType").AsString);
            // Copies the start character of Quest_18 into the player actor, and the next line
            // expects that to be Lanyon.
            DialogueLua.SetActorField("Player", "CharacterType", DialogueLua.GetQuestField("Quest_18", "StartPlayerCharacterType").AsString);
            Assert.True(Lua.IsTrue("Actor[\"Player\"].CharacterType == \"Lanyon\""));
            // An actor name with a space is read by its name here but reached in Lua with
            // underscores, as Actor["Lab_Key"].
            Assert.Equal("Normal", DialogueLua.GetActorField("Lab Key", "Status").AsString);
            Assert.True(Lua.IsTrue("Actor[\"Lab_Key\"].ObjectType == \"Item\""));
            Assert.Equal(3.5f, DialogueManager.Instance.MasterDatabase.GetActor("Player").LookupFloat("Speed"));
            Assert.Equal("GossipTouch/Lanyon", DialogueManager.MasterDatabase.GetConversation(3).Title);
            Assert.Equal("1.4.2", DialogueManager.DatabaseManager.DefaultDatabase.version);

            // With the language empty the default text comes back. "en" gives its own text, and
            // "ja" is expected to fall back to the default.
            Assert.Equal("실험실을 조사하자", DialogueLua.GetLocalizedQuestField("Quest_1", "Entry_1_Hint").AsString);
            Localization.Language = "en";
            Assert.Equal("Search the laboratory", DialogueLua.GetLocalizedQuestField("Quest_1", "Entry_1_Hint").AsString);
            Localization.Language = "ja";
            Assert.Equal("실험실을 조사하자", DialogueLua.GetLocalizedQuestField("Quest_1", "Entry_1_Hint").AsString);
        }

        [Fact]
        public void QuestOrderSkipsPaidEpisodesAndFollowsProgress()
        {
            // These find the item before game order 4. Skipping paid quests gives Quest_2, and
            // also skipping experiment journal quests gives Quest_1. Nothing comes before order 1.
            Assert.Equal("Quest_2", DSHelper.GetPrevItemInOrderOfQuestExceptIAPQuest(4).Name);
            Assert.Equal("Quest_1", DSHelper.GetPrevItemInOrderOfQuestExceptIAPQuestAndExperimentJournal(4).Name);
            Assert.Null(DSHelper.GetPrevItemInOrderOfQuestExceptIAPQuest(1));
            Assert.Null(DSHelper.GetPrevItemInOrderOfQuestExceptIAPQuestAndExperimentJournal(1));

            // The next event is the first entry not yet a success: Quest_1_1, then Quest_1_2, then
            // Quest_2_1 once Quest_1 succeeds. Resetting Quest_1 sets it and its entries back to
            // unassigned, and with all four quests succeeded the name is empty.
            Assert.Equal("Quest_1_1", DSHelper.GetNextQuestFullName());
            QuestLog.SetQuestEntryState("Quest_1", 1, QuestState.Success);
            Assert.Equal("Quest_1_2", DSHelper.GetNextQuestFullName());
            QuestLog.SetQuestEntryState("Quest_1", 2, QuestState.Success);
            QuestLog.SetQuestState("Quest_1", QuestState.Success);
            Assert.Equal("Quest_2_1", DSHelper.GetNextQuestFullName());
            DSHelper.ResetAllEventsInQuest("Quest_1");
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestState("Quest_1"));
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestEntryState("Quest_1", 2));
            Assert.Equal("Quest_1_1", DSHelper.GetNextQuestFullName());
            foreach (var quest in new[] { "Quest_1", "Quest_2", "Quest_3", "Quest_4" }) QuestLog.SetQuestState(quest, QuestState.Success);
            Assert.Equal("", DSHelper.GetNextQuestFullName());
            Assert.Equal(1, MMTools.GetEndingCount());

            // "Quest_3_2" is parsed into main name Quest_3 and entry 2, and it counts as completed
            // only once that entry is a success.
            var info = new EventDetailInfo("Quest_3_2");
            Assert.Equal(("Quest_3", 2, "Quest_3_2"), (info.MainName, info.EntryNum, info.FullName));
            Assert.False(info.IsEndingEvent() || info.IsIAPEvent() || info.IsCompleted());
            QuestLog.SetQuestEntryState("Quest_3", 2, QuestState.Success);
            Assert.True(info.IsCompleted());
            Assert.True(new EventDetailInfo("Quest_18_1").IsIAPEvent());
            Assert.True(new EventDetailInfo("Quest_4_1").IsEndingEvent());
        }

        [Fact]
        public void PaidEpisodeFlagFollowsItsVariableAndStoredPositionReadsBack()
        {
            // The flag follows whether CurIAPQuestEventMainName is set. While it is set, the next
            // event is the episode's first, Quest_18_1.
            Assert.False(JHTools.IsOnIAPQuestEvent());
            DialogueLua.SetVariable("CurIAPQuestEventMainName", "Quest_18");
            Assert.True(JHTools.IsOnIAPQuestEvent());
            Assert.Equal("Quest_18_1", DSHelper.GetNextQuestFullName());
            Lua.Run("Variable[\"CurIAPQuestEventMainName\"] = nil");
            Assert.False(JHTools.IsOnIAPQuestEvent());

            // A Vector3 is stored in Lua as its string form with one decimal, e.g. "(1.5, -2.0,
            // 0.5)", and ToVector3 parses that back.
            DialogueLua.SetVariable("PlayerPositionJustBeforeIAPQuestEvent", new Vector3(1.5f, -2f, 0.5f));
            Assert.True(Lua.IsTrue("Variable[\"PlayerPositionJustBeforeIAPQuestEvent\"] == \"(1.5, -2.0, 0.5)\""));
            var position = StringExtension.ToVector3(DialogueLua.GetVariable("PlayerPositionJustBeforeIAPQuestEvent").AsString);
            Assert.Equal(new Vector3(1.5f, -2f, 0.5f), position);
            // An unset quest field counts as null, empty or nil.
            Assert.True(MMTools.IsNullOrEmptyOrNil(DialogueLua.GetQuestField("Quest_1", "StartPlayerCharacterType").AsString));
            Assert.Equal(QuestState.Failure, MMTools.ConvertStringToEnum<QuestState>("Failure"));
        }

        [Fact]
        public void SaveDataCarriesTheLuaStateOverAFreshDatabaseAndLuaErrorsAreLogged()
        {
            DialogueLua.SetVariable("Chapter", 2);
            // A quote, a backslash and a newline check that the string survives being written into
            // save data and read back.
            DialogueLua.SetVariable("CurQuestDate", "say \"hi\"\\\n");
            DialogueLua.SetQuestField("Quest_18", "IsEventUnlocked", true);
            QuestLog.SetQuestEntryState("Quest_1", 1, QuestState.Success);
            var save = PersistentDataManager.GetSaveData();
            // Reverting sets Chapter back to its default of 1, so the values read after
            // ApplySaveData come from the save alone.
            DialogueManager.ResetDatabase(DatabaseResetOptions.RevertToDefault);
            Assert.Equal(1, DialogueLua.GetVariable("Chapter").AsInt);
            PersistentDataManager.ApplySaveData(save);
            Assert.Equal(2, DialogueLua.GetVariable("Chapter").AsInt);
            Assert.Equal("say \"hi\"\\\n", DialogueLua.GetVariable("CurQuestDate").AsString);
            Assert.True(DialogueLua.GetQuestField("Quest_18", "IsEventUnlocked").AsBool);
            Assert.Equal("Quest_1_2", DSHelper.GetNextQuestFullName());

            // Comparing a missing variable with a number yields false rather than an error. The
            // broken code on the next line is logged with its text.
            Assert.False(Lua.IsTrue("Variable[\"NoSuchVariable\"] >= 1"));
            Lua.Run("Variable[");
            Assert.Contains("Dialogue System: Lua code 'Variable['", Log);
        }

        [Fact]
        public void PlaySequenceAddsTheCommandComponentWithItsParameters()
        {
            // The probe is added at once, but its Start runs only on the next frame, so its fields
            // are read after Engine.Frame. They hold "Lock", 12, the defaults 9 and 7, and null
            // for the absent fifth parameter.
            DialogueManager.PlaySequence("Probe(Lock, 12)");
            var probe = Object.FindObjectOfType<SequencerCommandProbe>();
            Engine.Frame();
            Assert.Equal(("Lock", 12, 9f, 7, (string)null), (probe.first, probe.number, probe.timer, probe.fallback, probe.missing));

            // Two probes exist right after the call. After a frame the "stop" probe has removed
            // itself, and Nothing(), which has no matching command, is logged by name.
            DialogueManager.PlaySequence("Probe(stop); Nothing()");
            Assert.Equal(2, Object.FindObjectsOfType<SequencerCommandProbe>().Length);
            Engine.Frame();
            Assert.Equal(new[] { probe }, Object.FindObjectsOfType<SequencerCommandProbe>());
            Assert.Contains("named Nothing()", Log);
        }
    }
}
