/*
 * Plays the paid episode flow for Quest_18 through kernel commands published by the host:
 * unlocking and its popup, playing, returning to the main story and cancelling. Begin must run
 * first. It loads Level_03_A, places the player, spawns the popup, writes the last saved quest
 * variables, and subscribes recorders that add one text per event to seen in arrival order.
 * Assertions then read Lua variables, the kept copies named in Kept, popup texts and the
 * transition settings.
 */
using System;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using Xunit;
using Host = Welravia.Example.Host;

namespace Welravia.Tests
{
    public class EpisodeTests : EngineTest
    {
        const string Panel = "BaseModalPopupUI/UIContainer/PnlPopupUI/";
        /// <summary>
        /// Each name plus "JustBeforeIAPQuestEvent" is the Lua variable that holds its main story
        /// value while the episode plays, and KeptValues reads them in this order.
        /// </summary>
        static readonly string[] Kept = { "SceneName", "PlayerPosition", "LastQuestDate", "LastQuestMainName", "LastQuestFullName",
            "LastQuestMainNameExceptExperimentJournal", "LastQuestFullNameExceptExperimentJournal", "PlayerCharacterType" };
        readonly List<string> seen = new List<string>();
        Host host;

        /// <summary>Level_03_A with the player at (1.5, -2, 0) and the modal popup; the story stands in Quest_3.</summary>
        void Begin()
        {
            host = Start();
            host.Run("publish SceneTransitionCommand {\"LoadSceneName\":\"Level_03_A\"}");
            host.Run("frame 2");
            Host.Spawn(Layout("Level.prefab"));
            Host.Spawn("Prefabs/Characters/Player").transform.position = new Vector3(1.5f, -2f, 0f);
            host.Run("spawn Prefabs/UI/BaseModalPopupUI");
            host.Run("frame 2");
            host.Run("lua Variable[\"LastSavedQuestMainName\"] = \"Quest_3\"; Variable[\"LastSavedQuestFullName\"] = \"Quest_3_1\"; Variable[\"CurQuestDate\"] = \"1885.10.11\"; " +
                     "Variable[\"LastSavedQuestMainNameExceptExperimentJournal\"] = \"Quest_3\"; Variable[\"LastSavedQuestFullNameExceptExperimentJournal\"] = \"Quest_3_1\"");
            // The recorders turn events into short texts so a whole sequence can be compared in
            // one assertion.
            Record<CloseTimelineUICommand>(_ => "CloseTimeline");
            Record<OpenTimelineUICommand>(_ => "OpenTimeline");
            Record<ShowTimelineUINewNoticeCommand>(_ => "TimelineNotice");
            Record<RefreshQuestCommand>(_ => "Refresh");
            // Written as state and main name, e.g. "Start Quest_18".
            Record<IAPQuestEventEvent>(e => e.State + " " + e.IAPQuestEventMainName);
            // Written as unloaded scene, loaded scene, character and position, e.g. "Level_03_A ->
            // Level_18_A Lanyon (0.0, 0.0, 0.0)".
            Record<SceneTransitionCommand>(e =>
            {
                var s = (LevelSceneSettings)e.SceneSettings;
                return e.UnloadSceneName + " -> " + e.LoadSceneName + " " + s.playerCharacterType + " " + s.playerPos;
            });
        }

        void Record<T>(Func<T, string> text) { uFrameKernel.EventAggregator.GetEvent<T>().Subscribe(e => seen.Add(text(e))); }
        /// <summary>
        /// Reads a variable through a Lua return statement.
        /// </summary>
        static string Var(string name) { return Lua.Run("return Variable[\"" + name + "\"]").AsString; }
        static string[] KeptValues() { return Array.ConvertAll(Kept, k => Var(k + "JustBeforeIAPQuestEvent")); }
        static string Text(string path) { return Host.Find(Panel + path).GetComponent<TMPro.TMP_Text>().text; }
        static bool PopupShown() { return Host.Find("BaseModalPopupUI/UIContainer").activeInHierarchy; }

        void Play()
        {
            // Starts Quest_18 from whatever story state Begin and the test have left.
            host.Run("publish PlayIAPQuestEventCommand {\"IAPQuestEventMainName\":\"Quest_18\"}");
            host.Run("frame 2");
        }

        [Fact]
        public void UnlockSetsTheFieldAndShowsItsPopupAtTheNextNormalStatus()
        {
            Begin();
            Localization.Language = "en";
            // Unlocking sets the quest field at once, but the popup waits for the next switch to
            // Normal status.
            host.Run("publish UnlockIAPQuestEventCommand {\"QuestMainName\":\"Quest_18\"}");
            Assert.True(Lua.Run("return Quest[\"Quest_18\"].IsEventUnlocked").AsBool);
            Assert.False(PopupShown());
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Normal\"}");
            Assert.Equal(new[] { "Additional Cases: A Foggy Night", "A fog has come down on Soho.\n\nYou can purchase it in the timeline.", "Move", "Close" },
                new[] { Text("Header/Header/Text"), Text("TextDesc"), Text("BtnGroup/BtnButton1/Text"), Text("BtnGroup/BtnButton2/Text") });
            // The first button is expected to open the timeline and send nothing else.
            host.Run("click " + Panel + "BtnGroup/BtnButton1");
            Assert.Equal(new[] { "OpenTimeline" }, seen);
        }

        [Fact]
        public void UnlockPopupClosesWithANoticeAndTheDebugUIOnlySetsTheField()
        {
            Begin();
            host.Run("publish UnlockIAPQuestEventCommand {\"QuestMainName\":\"Quest_18\"}");
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Normal\"}");
            // The second button closes the popup and sends only the new notice.
            host.Run("click " + Panel + "BtnGroup/BtnButton2");
            Assert.Equal(new[] { "TimelineNotice" }, seen);
            Assert.False(PopupShown());

            host.Run("lua Quest[\"Quest_18\"].IsEventUnlocked = false");
            // With ByDebugUI the field is set, but no popup follows at the next Normal status.
            host.Run("publish UnlockIAPQuestEventCommand {\"QuestMainName\":\"Quest_18\",\"ByDebugUI\":true}");
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Normal\"}");
            Assert.True(Lua.Run("return Quest[\"Quest_18\"].IsEventUnlocked").AsBool);
            Assert.False(PopupShown());
        }

        [Fact]
        public void PlayKeepsTheMainStoryPlaceAndMovesToTheEpisode()
        {
            Begin();
            Play();
            // The main story place is kept: scene, player position as text, date, both pairs of
            // last saved quest names, and the character type. The episode then loads as Lanyon at
            // the origin.
            Assert.Equal(new[] { "Level_03_A", "(1.5, -2.0, 0.0)", "1885.10.11", "Quest_3", "Quest_3_1", "Quest_3", "Quest_3_1", "Utterson" }, KeptValues());
            Assert.Equal(("Quest_18", "Level_18_A"), (Var("CurIAPQuestEventMainName"), Var("CurSceneName")));
            Assert.Equal(new[] { "CloseTimeline", "Refresh", "Start Quest_18", "Level_03_A -> Level_18_A Lanyon (0.0, 0.0, 0.0)" }, seen);
        }

        [Fact]
        public void PlayAfterASucceededQuestKeepsItsStartAndResetsIt()
        {
            Begin();
            // Quest_3 has succeeded, Quest_18 has failed and no start character is set. Play is
            // expected to keep Quest_2 and Quest_1_2 as the last quests and the origin as the
            // position. It also resets Quest_3 and Quest_18 to unassigned and keeps the current
            // character, Utterson.
            host.Run("lua Quest[\"Quest_3\"].State = \"success\"; Quest[\"Quest_3\"].Entry_1_State = \"success\"; Quest[\"Quest_3\"].Entry_1_Level = \"03_A,03_B\"; Quest[\"Quest_18\"].State = \"failure\"; Quest[\"Quest_18\"].StartPlayerCharacterType = \"\"");
            Play();
            Assert.Equal(new[] { "Level_03_A", "(0.0, 0.0, 0.0)", "1885.10.11", "Quest_2", "Quest_2_1", "Quest_1", "Quest_1_2", "Utterson" }, KeptValues());
            Assert.Equal(new[] { QuestState.Unassigned, QuestState.Unassigned, QuestState.Unassigned },
                new[] { QuestLog.GetQuestState("Quest_3"), QuestLog.GetQuestEntryState("Quest_3", 1), QuestLog.GetQuestState("Quest_18") });
            Assert.Equal("Level_03_A -> Level_18_A Utterson (0.0, 0.0, 0.0)", seen[3]);

            // After a return, with Quest_2 succeeded and Quest_1 moved into the experiment journal
            // group, the kept scene is Level_02 and the names that exclude the experiment journal
            // are empty.
            host.Run("publish ReturnToMainStoryCommand");
            host.Run("lua Variable[\"LastSavedQuestMainName\"] = \"Quest_2\"; Quest[\"Quest_2\"].State = \"success\"; Quest[\"Quest_1\"].Group = \"ExperimentJournal\"");
            Play();
            Assert.Equal(new[] { "Level_02", "(0.0, 0.0, 0.0)", "1885.10.09", "Quest_1", "Quest_1_2", "", "", "Utterson" }, KeptValues());
        }

        [Fact]
        public void ReturnPutsTheMainStoryBackAndEmptiesTheKeptPlace()
        {
            Begin();
            Play();
            host.Run("lua Variable[\"LastSavedQuestMainName\"] = \"Quest_18\"; Variable[\"CurQuestDate\"] = \"1885.10.10\"");
            seen.Clear();
            // The return copies the kept values back and clears the episode name and every kept
            // value. It then loads Level_03_A with the player at the kept position.
            host.Run("publish ReturnToMainStoryCommand {\"IsCanceled\":false}");
            host.Run("frame 2");
            Assert.Equal(new[] { "Quest_3", "Quest_3_1", "Quest_3", "Quest_3_1", "1885.10.11", "", "Level_03_A" }, Array.ConvertAll(new[] { "LastSavedQuestMainName",
                "LastSavedQuestFullName", "LastSavedQuestMainNameExceptExperimentJournal", "LastSavedQuestFullNameExceptExperimentJournal", "CurQuestDate", "CurIAPQuestEventMainName", "CurSceneName" }, Var));
            Assert.All(KeptValues(), v => Assert.Equal("", v));
            Assert.Equal(new[] { "Refresh", "End Quest_18", "Level_18_A -> Level_03_A Utterson (1.5, -2.0, 0.0)" }, seen);
        }

        /// <summary>The player as the host spawns it into the level, standing at its start until set up.</summary>
        static BasePlayerView SpawnPlayer(Vector3 start)
        {
            Host.Spawn(Layout("Level.prefab"));
            var player = Host.Spawn("Prefabs/Characters/Player");
            player.transform.position = start;
            return player.GetComponent<BasePlayerView>();
        }

        [Fact]
        public void TheEpisodeIsPlayedAsItsCharacterAndTheReturnPutsThePlayerBack()
        {
            Begin();
            Play();
            var player = SpawnPlayer(new Vector3(2, 1, 0));
            host.Run("frame 2");
            // During the episode the player spawns as Lanyon and stays where it was placed.
            Assert.Equal((FellowName.Lanyon, "Lanyon", "Lanyon", new Vector3(2, 1, 0)),
                (player.BasePlayer.CharacterType, player.bodyType, Lua.Run("return Actor[\"Player\"].CharacterType").AsString, player.transform.position));
            Assert.Contains("CharacterTypeChanged : Lanyon", Log);

            host.Run("publish ReturnToMainStoryCommand {\"IsCanceled\":false}");
            host.Run("frame 2");
            player = SpawnPlayer(Vector3.zero);
            host.Run("frame 2");
            // After the return the player is Utterson and is moved to the kept position, not left
            // at the origin where it spawned.
            Assert.Equal((FellowName.Utterson, "Utterson", new Vector3(1.5f, -2f, 0f)), (player.BasePlayer.CharacterType, player.bodyType, player.transform.position));
        }

        [Fact]
        public void LeavingToTheMainMenuDuringAnEpisodeCancelsIt()
        {
            Begin();
            Play();
            host.Run("lua Actor[\"Player\"].CharacterType = \"Lanyon\"; Variable[\"LastSavedQuestMainName\"] = \"Quest_18\"");
            seen.Clear();
            // Going to the main menu during the episode is expected to cancel it. The character
            // and the last saved quest go back, and the episode name is cleared.
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"GameToMainMenu\"}");
            Assert.Equal(("Utterson", "Quest_3", ""), (Lua.Run("return Actor[\"Player\"].CharacterType").AsString, Var("LastSavedQuestMainName"), Var("CurIAPQuestEventMainName")));
            Assert.All(KeptValues(), v => Assert.Equal("", v));
            Assert.Equal(new[] { "Refresh", "Cancel Quest_18" }, seen);
        }

        [Fact]
        public void ACancelResetsTheEpisodeAndOutsideOneTheMainMenuChangesNothing()
        {
            Begin();
            Play();
            host.Run("lua Quest[\"Quest_18\"].State = \"active\"; Quest[\"Quest_18\"].Entry_1_State = \"success\"");
            seen.Clear();
            // A cancel resets the episode quest and its entry to unassigned, and the cancel event
            // is the second text recorded.
            host.Run("publish ReturnToMainStoryCommand {\"IsCanceled\":true}");
            Assert.Equal((QuestState.Unassigned, QuestState.Unassigned), (QuestLog.GetQuestState("Quest_18"), QuestLog.GetQuestEntryState("Quest_18", 1)));
            Assert.Equal("Cancel Quest_18", seen[1]);

            seen.Clear();
            // With no episode playing, leaving to the main menu sends none of the recorded events
            // and keeps the saved quest.
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"GameToMainMenu\"}");
            Assert.Empty(seen);
            Assert.Equal("Quest_3", Var("LastSavedQuestMainName"));
        }
    }
}
