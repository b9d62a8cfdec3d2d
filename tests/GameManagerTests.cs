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
            uFrameKernel.EventAggregator.GetEvent<GameStatusChangedEvent>().Subscribe(events.Add);
            int runs = 0;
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
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Normal\"}");
            Assert.Equal(1, runs);
            host.Run("publish GameStatusChangeToPrevStatusCommand");
            host.Run("publish GameStatusChangeToPrevStatusCommand");
            Assert.Contains("No status to go back to", Log);
        }

        [Fact]
        public void TransitionUnloadsOneSceneAndLoadsTheOther()
        {
            var host = Start();
            host.Run("publish SceneTransitionCommand {\"UnloadSceneName\":\"IntroScene\",\"LoadSceneName\":\"MainMenuScene\"}");
            host.Run("frame 2");
            Assert.Null(Object.FindObjectOfType<IntroScene>());
            Assert.NotNull(Object.FindObjectOfType<MainMenuScene>());
            Assert.Contains("MainMenuScene loaded through MainMenuSceneLoader", Log);
            Assert.Equal("MainMenuScene", DialogueLua.GetVariable("CurSceneName").AsString);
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
            host.Run("publish SaveAllDataCommand");
            host.Run("lua Variable[\"Chapter\"] = 2");
            host.Run("publish LoadAllDataCommand");
            Assert.Equal(7, DialogueLua.GetVariable("Chapter").AsInt);
            Assert.Equal(LoadGameDataEventState.Completed, Assert.Single(loaded).State);
            Assert.True(ObscuredPrefs.HasKey(GameManagerController.KEY_DS_DATA));
            host.Run("publish ResetAllDataCommand");
            Assert.False(ObscuredPrefs.HasKey(GameManagerController.KEY_DS_DATA));
            Assert.NotEqual(7, DialogueLua.GetVariable("Chapter").AsInt);
            Assert.Equal(1, resets);
        }
    }
}
