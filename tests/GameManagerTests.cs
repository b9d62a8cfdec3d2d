/*
 * Tests the game manager through a running kernel. It covers status changes published as commands,
 * stepping back through the status history with GameStatusChangeToPrevStatusCommand, actions
 * queued to run when the status returns to Normal, scene transitions that pass through the loading
 * scene, and saving, loading and resetting Dialogue System variables. Each test gets a host from
 * Start and drives it with text commands such as publish, frame and lua, or publishes command
 * objects directly. The assertions read the kernel event stream, the Log text and the objects in
 * the Unity scene.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class GameManagerTests : EngineTest
    {
        [Fact]
        public void StatusChangesGoBackAndRunNormalActionsOnce()
        {
            var host = Start();
            var events = new List<GameStatusChangedEvent>();
            // The subscription starts after Start, so events[0] is the change to Popup and
            // events[1] the change from Popup to Minigame.
            uFrameKernel.EventAggregator.GetEvent<GameStatusChangedEvent>().Subscribe(events.Add);
            int runs = 0;
            // The action is queued for Normal status. It must not run while the status passes
            // through Popup and Minigame, but only once stepping back reaches Normal again.
            uFrameKernel.EventAggregator.Publish(new AddActionToNormalStatusActionCommand
            {
                NormalStatusActionInfo = new NormalStatusActionInfo { NormalStatusActionType = NormalStatusActionType.IAPQuestOpen, Action = () => runs++ }
            });
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Popup\"}");
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Minigame\"}");
            Assert.Equal((GameStatus.Minigame, GameStatus.Popup), (events[1].Status, events[1].PrevStatus));
            Assert.Equal(0, runs);
            host.Run("publish GameStatusChangeToPrevStatusCommand");
            Assert.Equal(GameStatus.Popup, MMTools.GameManager.GameStatus);
            host.Run("publish GameStatusChangeToPrevStatusCommand");
            Assert.Equal(GameStatus.Normal, MMTools.GameManager.GameStatus);
            Assert.Equal(1, runs);
            // Changing to Normal directly does not run the action a second time, so it is used up
            // after its one run.
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Normal\"}");
            Assert.Equal(1, runs);
            // Two more steps back run out of history, and the manager logs that instead of
            // changing status.
            host.Run("publish GameStatusChangeToPrevStatusCommand");
            host.Run("publish GameStatusChangeToPrevStatusCommand");
            Assert.Contains("No status to go back to", Log);
        }

        [Fact]
        public void TransitionGoesThroughTheLoadingSceneAndSetsTheStatusOfTheSceneArrivedAt()
        {
            var host = Start();
            var loads = new List<LoadSceneCommand>();
            uFrameKernel.EventAggregator.GetEvent<LoadSceneCommand>().Subscribe(loads.Add);
            var settings = new LevelSceneSettings();
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Event\"}");
            // A transition never loads its target directly. It first asks for LoadingScene, with
            // settings that carry the previous and next scene names and the loading type.
            uFrameKernel.EventAggregator.Publish(new SceneTransitionCommand { UnloadSceneName = "IntroScene", LoadSceneName = "Level_01_A", LoadingType = LoadingType.Hint, SceneSettings = settings });
            var loading = (LoadingSceneSettings)loads[0].Settings;
            Assert.Equal(("LoadingScene", "IntroScene", "Level_01_A", LoadingType.Hint), (loads[0].SceneName, loading.prevSceneName, loading.nextSceneName, loading.loadingType));
            // The status stays Event while the loading scene is in progress.
            Assert.Equal(GameStatus.Event, MMTools.GameManager.GameStatus);
            // Two frames are enough for the whole chain to finish. IntroScene and LoadingScene are
            // gone, the level holds the very settings object that was passed in, the status is
            // Normal, and the Lua variable CurSceneName names the new scene.
            host.Run("frame 2");
            Assert.Null(Object.FindObjectOfType<IntroScene>());
            Assert.Null(Object.FindObjectOfType<LoadingScene>());
            Assert.Same(settings, Object.FindObjectOfType<LevelScene>().Settings);
            Assert.Equal(GameStatus.Normal, MMTools.GameManager.GameStatus);
            Assert.Equal("Level_01_A", DialogueLua.GetVariable("CurSceneName").AsString);

            // The unload names a scene that was never loaded, so the level scene stays. Arriving
            // at the main menu sets the status to MainMenu.
            host.Run("publish SceneTransitionCommand {\"UnloadSceneName\":\"Level_09_Z\",\"LoadSceneName\":\"MainMenuScene\"}");
            host.Run("frame 2");
            Assert.NotNull(Object.FindObjectOfType<MainMenuScene>());
            Assert.NotNull(Object.FindObjectOfType<LevelScene>());
            Assert.Equal(GameStatus.MainMenu, MMTools.GameManager.GameStatus);
            // A plain LoadSceneCommand does not set the status; only a transition sets the status
            // of the scene it arrives at.
            host.Run("publish LoadSceneCommand {\"SceneName\":\"Level_02\"}");
            host.Run("frame 2");
            Assert.Equal(GameStatus.MainMenu, MMTools.GameManager.GameStatus);
        }

        [Fact]
        public void DataSavesLoadsAndResets()
        {
            var host = Start();
            var loaded = new List<LoadGameDataEvent>();
            int resets = 0;
            uFrameKernel.EventAggregator.GetEvent<LoadGameDataEvent>().Subscribe(loaded.Add);
            uFrameKernel.EventAggregator.GetEvent<ResetGameDataCommand>().Subscribe(_ => resets++);
            host.Run("lua Variable[\"Chapter\"] = 7");
            // Saving stores the Dialogue System variables under KEY_DS_DATA in ObscuredPrefs.
            // Loading then brings back Chapter 7 over the later 2 and publishes exactly one
            // LoadGameDataEvent, in state Completed.
            host.Run("publish SaveAllDataCommand");
            host.Run("lua Variable[\"Chapter\"] = 2");
            host.Run("publish LoadAllDataCommand");
            Assert.Equal(7, DialogueLua.GetVariable("Chapter").AsInt);
            Assert.Equal(LoadGameDataEventState.Completed, Assert.Single(loaded).State);
            Assert.True(ObscuredPrefs.HasKey(GameManagerController.KEY_DS_DATA));
            // Reset deletes the saved key, moves Chapter away from 7 and publishes
            // ResetGameDataCommand once.
            host.Run("publish ResetAllDataCommand");
            Assert.False(ObscuredPrefs.HasKey(GameManagerController.KEY_DS_DATA));
            Assert.NotEqual(7, DialogueLua.GetVariable("Chapter").AsInt);
            Assert.Equal(1, resets);
        }
    }
}
