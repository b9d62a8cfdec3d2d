/*
 * Covers the modal popup, Escape and Home key handling, and the status and event hooks of
 * BaseUIView. The popup tests spawn BaseModalPopupUI and read TextMeshPro text under Panel. Shown
 * checks activeInHierarchy relative to the container, so Shown("") means the whole popup is open.
 * HookView records each hook's name, which lets the last test check which published event reaches
 * which hook, and in what order.
 */
using System.Collections.Generic;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Host = Welravia.Example.Host;

namespace Welravia.Tests
{
    public class UITests : EngineTest
    {
        /// <summary>
        /// Panel ends with a slash for direct appending. Shown's prefix stops at UIContainer, so
        /// its callers pass paths beginning "/PnlPopupUI/".
        /// </summary>
        const string Panel = "BaseModalPopupUI/UIContainer/PnlPopupUI/";

        Example.Host StartWithPopup()
        {
            var host = Start();
            host.Run("spawn Prefabs/UI/BaseModalPopupUI");
            // One frame after spawning lets the popup view set up before commands are published to
            // it.
            host.Run("frame");
            return host;
        }

        static string Text(string path) { return Host.Find(Panel + path).GetComponent<TMPro.TMP_Text>().text; }
        static bool Shown(string path) { return Host.Find("BaseModalPopupUI/UIContainer" + path).activeInHierarchy; }

        [Fact]
        public void ModalPopupShowsItsTextsClosesOnAButtonAndGivesTheStatusBack()
        {
            var host = StartWithPopup();
            bool called = false;
            // The popup fills its texts as soon as this Publish returns, with no frame in between.
            uFrameKernel.EventAggregator.Publish(new ShowModalPopupCommand
            {
                Header = "Title", Description = "Body", Button1Description = "Yes", Button2Description = "No", Button1Callback = () => called = true
            });
            Assert.Equal(new[] { "Title", "Body", "Yes", "No" }, new[] { Text("Header/Header/Text"), Text("TextDesc"), Text("BtnGroup/BtnButton1/Text"), Text("BtnGroup/BtnButton2/Text") });
            // No Button3Description was given, so the third button stays hidden.
            Assert.False(Shown("/PnlPopupUI/BtnGroup/BtnButton3"));
            // Showing the popup switches the status to Popup. Clicking button 1 then runs its
            // callback, closes the popup and hands Normal back.
            Assert.Equal(GameStatus.Popup, MMTools.GameManager.GameStatus);
            host.Run("click " + Panel + "BtnGroup/BtnButton1");
            Assert.True(called);
            Assert.False(Shown(""));
            Assert.Equal(GameStatus.Normal, MMTools.GameManager.GameStatus);

            // Each predefined type brings its own header and button text. NotificationUI and
            // Warning display the published Description; the other two use fixed text instead.
            var texts = new Dictionary<PredefinedPopupType, string[]>
            {
                [PredefinedPopupType.ShortageOfCurrency] = new[] { "Not Enough Crowns", "You do not have enough crowns. Go to the shop?", "Move" },
                [PredefinedPopupType.NotificationUI] = new[] { "Notification", "Note", "Close" },
                [PredefinedPopupType.Warning] = new[] { "Warning", "Note", "Close" },
                [PredefinedPopupType.QuitGame] = new[] { "Quit Game", "Do you want to quit the game?", "Quit Game" },
            };
            foreach (var pair in texts)
            {
                host.Run("publish ShowPredefinedPopupCommand {\"PredefinedPopupType\":\"" + pair.Key + "\",\"Description\":\"Note\"}");
                Assert.Equal(pair.Value, new[] { Text("Header/Header/Text"), Text("TextDesc"), Text("BtnGroup/BtnButton1/Text") });
                Assert.True(Shown(""));
                // CloseModalPopupCommand closes a predefined popup just as a button would.
                host.Run("publish CloseModalPopupCommand");
                Assert.False(Shown(""));
            }
            Assert.Equal(GameStatus.Normal, MMTools.GameManager.GameStatus);
        }

        [Fact]
        public void BackKeyClosesTheTopLayerOrFollowsTheStatusAndHomeOpensThePause()
        {
            var host = StartWithPopup();
            int pauses = 0;
            uFrameKernel.EventAggregator.GetEvent<OpenPauseUICommand>().Subscribe(_ => pauses++);
            host.Run("publish ShowPredefinedPopupCommand {\"PredefinedPopupType\":\"Warning\"}");
            // Escape closes the open popup without opening the pause screen.
            host.Run("key Escape");
            Assert.False(Shown(""));
            Assert.Equal(0, pauses);

            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"MainMenu\"}");
            // In MainMenu, Escape opens the quit popup, and confirming it logs Application.Quit
            // while the status stays MainMenu.
            host.Run("key Escape");
            Assert.Equal("Quit Game", Text("Header/Header/Text"));
            host.Run("click " + Panel + "BtnGroup/BtnButton1");
            Assert.Contains("Application.Quit", Log);
            Assert.Equal(GameStatus.MainMenu, MMTools.GameManager.GameStatus);

            // In the Event, Minigame and Ads statuses, neither key opens the popup or the pause
            // screen.
            foreach (var status in new[] { "Event", "Minigame", "Ads" })
            {
                host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"" + status + "\"}");
                host.Run("key Escape");
                host.Run("key Home");
            }
            Assert.False(Shown(""));
            Assert.Equal(0, pauses);
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Normal\"}");
            // In Normal, Escape and Home each open the pause screen once, giving 2.
            host.Run("key Escape");
            host.Run("key Home");
            Assert.Equal(2, pauses);

            // A Pop depth change here makes the game log "should Not Occur!!".
            host.Run("publish UIDepthChangedEvent {\"UIDepthChangeType\":\"Pop\"}");
            Assert.Contains("should Not Occur!!", Log);
        }

        [Fact]
        public void HeaderSpriteKeyHidesTheHeaderTextAndAForcedYesLocksButtonThree()
        {
            StartWithPopup();
            // The header sprite key swaps the header text for the image. Footer2 alone shows only
            // the second footer and the footer spacer. ForceYes hides button one and leaves button
            // three visible but not interactable.
            uFrameKernel.EventAggregator.Publish(new ShowModalPopupCommand
            {
                Header = "Hidden", HeaderImgSpriteKey = GameDataEditor.GDEItemKeys.Game_Sprite_Sprite_UI_QuestPopup_BookFullLast,
                Footer2 = "Foot", Button3Description = "Ok", ForceYes = true
            });
            Assert.Equal("UI_QuestPopup_BookFullLast", Host.Find(Panel + "ImgHeader").GetComponent<Image>().sprite.name);
            Assert.Equal(new[] { true, false, false, true, true, true }, new[] { Shown("/PnlPopupUI/ImgHeader"), Shown("/PnlPopupUI/Header/Header/Text"),
                Shown("/PnlPopupUI/TextFooter1"), Shown("/PnlPopupUI/TextFooter2"), Shown("/PnlPopupUI/SpaceFooterStart"), Shown("/PnlPopupUI/BtnGroup/BtnButton3") });
            Assert.False(Host.Find(Panel + "BtnGroup/BtnButton3").GetComponent<Button>().interactable);
            Assert.False(Shown("/PnlPopupUI/BtnGroup/BtnButton1"));
        }

        /// <summary>
        /// Records each hook's name so the test can compare the whole call sequence with one
        /// assertion.
        /// </summary>
        class HookView : BaseUIView
        {
            public readonly List<string> calls = new List<string>();
            public override void OnActive() { calls.Add("active"); }
            public override void OnInactive() { calls.Add("inactive"); }
            protected override void OnLoadGameDataCompletedEvent() { calls.Add("loaded"); }
            protected override void OnGameStatusNormalChanged(GameStatusChangedEvent data) { calls.Add("Normal"); }
            protected override void OnGameStatusEventChanged(GameStatusChangedEvent data) { calls.Add("Event"); }
            protected override void OnGameStatusPopupChanged(GameStatusChangedEvent data) { calls.Add("Popup"); }
            protected override void OnGameStatusGameToMainMenuChanged(GameStatusChangedEvent data) { calls.Add("GameToMainMenu"); }
            protected override void OnQuestEndEvent(ConversationEvent data) { calls.Add("quest"); }
            protected override void OnLevelEndReadyEvent(LevelEndReadyEvent data) { calls.Add("level " + data.State); }
        }

        [Fact]
        public void UIViewShowsItsContainerWithTheModelAndCallsEachHookOnlyForItsEvent()
        {
            Start();
            var go = new GameObject("Hooks");
            var container = new GameObject("Container");
            container.transform.SetParent(go.transform);
            var view = go.AddComponent<HookView>();
            view.uiContainer = container;
            // After a frame the container starts inactive. Closing an already closed view records
            // nothing, and the second ExecuteShow adds no second "active".
            Engine.Frame();
            Assert.False(container.activeSelf);
            view.ExecuteClose();
            view.ExecuteShow();
            view.ExecuteShow();
            Assert.True(container.activeSelf);
            // Closing through BaseUI hides the container as well and records "inactive".
            view.BaseUI.ExecuteClose();
            Assert.False(container.activeSelf);

            var events = uFrameKernel.EventAggregator;
            // Only Normal, Event, Popup and GameToMainMenu have hooks, so Minigame, Ads and
            // MainMenu must add nothing to the list.
            foreach (var status in new[] { GameStatus.Minigame, GameStatus.Normal, GameStatus.Event, GameStatus.Popup, GameStatus.GameToMainMenu, GameStatus.Ads, GameStatus.MainMenu })
                events.Publish(new GameStatusChangedEvent { Status = status });
            events.Publish(new LoadGameDataEvent { State = LoadGameDataEventState.Completed });
            // A Direction conversation is ignored, and only the Quest one reaches OnQuestEndEvent.
            events.Publish(new ConversationEvent { ConversationType = ConversationType.Direction });
            events.Publish(new ConversationEvent { ConversationType = ConversationType.Quest });
            events.Publish(new LevelEndReadyEvent { State = LevelEndType.None });
            // The exact list proves that each hook ran once and in publish order.
            Assert.Equal(new[] { "active", "inactive", "Normal", "Event", "Popup", "GameToMainMenu", "loaded", "quest", "level None" }, view.calls);
        }
    }
}
