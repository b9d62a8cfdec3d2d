/*
 * Drives the menu-side UI through the test host. Each test spawns UI prefabs and boots the game
 * data, then clicks, toggles, waits and publishes events by name. It checks hierarchy paths,
 * texts, the game status, the log and events captured from the kernel's event aggregator. Boot and
 * Save share the host field, so Save works only after Boot or Start has set it. Heard is called
 * after boot and before the action under test, so events raised while booting are not recorded.
 * The tests cover the main menu, pause menu, language picker, quest popup, hint board, system
 * messages and the dialogue continue button.
 */
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Host = Welravia.Example.Host;

namespace Welravia.Tests
{
    public class MenuTests : EngineTest
    {
        /// <summary>
        /// Hierarchy path prefixes inside the spawned UI prefabs; each is joined with a child name,
        /// as in Menu + BtnTapToStart.
        /// </summary>
        const string Menu = "MenuScreen/UIContainer/", Panel = Menu + "PnlMenu/", Modal = "BaseModalPopupUI/UIContainer/PnlPopupUI/";
        const string Pause = "PauseUI/UIContainer/PanelBackground/GroupButton/", Lang = "BaseLanguageUI/UIContainer/PnlBackground/";
        const string Quest = "BaseQuestPopupUI/UIContainer/", Board = "HintUI/UIContainer/HintBoard";
        /// <summary>
        /// Set by Boot or by a test that calls Start directly; Save runs its commands through it.
        /// </summary>
        Host host;

        /// <summary>The views spawned after the modal popup, started, and the data loaded for them.</summary>
        Host Boot(params string[] views)
        {
            host = Start();
            // Every Boot spawns the modal popup first, because the reset, quit and notification
            // steps below read its texts and press its buttons.
            foreach (var view in new[] { "BaseModalPopupUI" }.Concat(views)) host.Run("spawn Prefabs/UI/" + view);
            // One frame runs after spawning and before the load command, so the views have started
            // by the time the data arrives.
            host.Run("frame");
            host.Run("publish LoadAllDataCommand");
            return host;
        }

        static string Text(string path) { return Host.Find(path).GetComponent<TMP_Text>().text; }
        static bool Shown(string path) { return Host.Find(path).activeInHierarchy; }
        static bool Interactable(string path) { return Host.Find(path).GetComponent<Selectable>().interactable; }
        /// <summary>
        /// Collects every event of type T published after the call, in order. Events raised
        /// earlier, such as during Boot, are not in the list, and the subscription stays open for
        /// the rest of the test.
        /// </summary>
        static List<T> Heard<T>() { var list = new List<T>(); uFrameKernel.EventAggregator.GetEvent<T>().Subscribe(list.Add); return list; }
        /// <summary>
        /// Writes the scene into the Lua variable, saves, then loads again so the views refresh
        /// from the saved data. For example, Save(Level_03_A) turns the play button into Continue
        /// and enables Reset. Needs host to be set first.
        /// </summary>
        void Save(string scene) { host.Run("lua Variable[\"CurSceneName\"] = \"" + scene + "\""); host.Run("publish SaveAllDataCommand"); host.Run("publish LoadAllDataCommand"); }

        [Fact]
        public void MainMenuStartsWithTapToStartThenOffersPlayLanguageResetCloudAndTerms()
        {
            Boot("GameMessageUI", "BaseLanguageUI", "MenuScreen", "PauseUI");
            var clear = Heard<ClearMusicCommand>();
            var refresh = Heard<RefreshMusicCommand>();
            var cloud = Heard<OpenCloudServiceUICommand>();
            // Before the tap, only the tap-to-start button and the title show; the menu panel is
            // still hidden.
            Assert.Equal(new[] { true, true, false }, new[] { Shown(Menu + "BtnTapToStart"), Shown(Menu + "Background/ImgTitle"), Shown(Menu + "PnlMenu") });
            host.Run("click " + Menu + "BtnTapToStart");
            // The panel appears between 0.9 and 1.1 seconds after the tap: it is still hidden
            // after the first wait and shown after the second.
            host.Run("wait 0.9");
            Assert.False(Shown(Menu + "PnlMenu"));
            host.Run("wait 0.2");
            Assert.True(Shown(Menu + "PnlMenu"));
            // With no saved scene, the play button reads Start and Reset cannot be pressed.
            Assert.Equal(("Start", false, "v1.0.0(1.4.2)"), (Text(Panel + "BtnPlayGame/Text"), Interactable(Panel + "BtnReset"), Text(Menu + "Background/TextVersion")));

            host.Run("click " + Panel + "BtnLanguage");
            Assert.True(Shown("BaseLanguageUI/UIContainer"));
            host.Run("click " + Lang + "ButtonClose");
            host.Run("click " + Panel + "Terms/BtnTermsOfService");
            // Switching to Korean between the two clicks shows that each link picks its page by
            // the language at click time: the terms page opens in English and the privacy page in
            // Korean.
            Localization.Language = "ko";
            host.Run("click " + Panel + "Terms/BtnPrivacyPolicy");
            Assert.Contains("OpenURL: http://www.game-studio.example/home/terms-of-service-eng.html", Log);
            Assert.Contains("OpenURL: http://www.game-studio.example/home/privacy-policy-kor.html", Log);
            host.Run("click " + Panel + "BtnCloudService");
            Assert.Single(cloud);
            // With no network, the cloud button opens the notification modal instead. Reachability
            // is restored at once so the later steps run online.
            Application.internetReachability = NetworkReachability.NotReachable;
            host.Run("click " + Panel + "BtnCloudService");
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Assert.Equal("Notification", Text(Modal + "Header/Header/Text"));
            host.Run("click " + Modal + "BtnGroup/BtnButton1");

            // A saved level scene turns the play button into Continue and enables Reset;
            // confirming the reset in the modal brings back the fresh-data state.
            Save("Level_03_A");
            Assert.Equal(("Continue", true), (Text(Panel + "BtnPlayGame/Text"), Interactable(Panel + "BtnReset")));
            host.Run("click " + Panel + "BtnReset");
            host.Run("click " + Modal + "BtnGroup/BtnButton1");
            Assert.Equal(("Start", false), (Text(Panel + "BtnPlayGame/Text"), Interactable(Panel + "BtnReset")));
            // The reset confirmation shows in the game message view and is read after a 0.6 second
            // wait.
            host.Run("wait 0.6");
            Assert.Equal("All data has been reset.", Text("GameMessageUI/UIContainer/GameMessagePiece/TextMessage"));

            // Play locks the menu buttons, clears music on the menu sound layer and refreshes
            // music with a 1 second fade-out and a 1.5 second fade-in. Because the reset left no
            // saved scene, it then goes to Level_01_A.
            host.Run("click " + Panel + "BtnPlayGame");
            Assert.False(Interactable(Panel + "BtnPlayGame") || Interactable(Panel + "BtnLanguage") || Interactable(Panel + "Terms/BtnPrivacyPolicy"));
            Assert.Equal(SoundLayer.Menu, clear.Single().SoundLayer);
            Assert.Equal((1f, 1.5f), (refresh.Single().FadeOutTime, refresh.Single().FadeInTime));
            Assert.Contains("[SceneTransition] MainMenuScene -> Level_01_A", Log);
            // The level load is logged only after two frames; once in the level, Escape opens the
            // pause menu.
            host.Run("frame 2");
            Assert.Contains("Level_01_A loaded through LevelSceneLoader", Log);
            host.Run("key Escape");
            Assert.True(Shown("PauseUI/UIContainer"));
        }

        [Fact]
        public void ContinueGoesToTheSavedSceneAndLaterMenusSkipTapToStart()
        {
            // Level_03_A is saved before the menu scene is loaded and the menu spawned.
            host = Start();
            Save("Level_03_A");
            host.Run("publish LoadSceneCommand {\"SceneName\":\"MainMenuScene\"}");
            host.Run("spawn Prefabs/UI/MenuScreen");
            host.Run("frame 2");
            // The Lua variable is set back to MainMenuScene after saving, so the Continue target
            // asserted below comes from the saved data rather than the live variable.
            host.Run("lua Variable[\"CurSceneName\"] = \"MainMenuScene\"");
            // Calls the view's continue handler directly instead of clicking, so no tap-to-start
            // step is needed.
            Host.Find("MenuScreen").GetComponent<MenuScreenView>().MenuScreen.ExecuteSelectContinue();
            host.Run("frame 2");
            Assert.Contains("[SceneTransition] MainMenuScene -> Level_03_A", Log);
            // Leaving for the level destroys the menu view, so the menu spawned next is a new
            // instance.
            Assert.Null(Host.Find("MenuScreen"));
            host.Run("publish LoadSceneCommand {\"SceneName\":\"MainMenuScene\"}");
            host.Run("spawn Prefabs/UI/MenuScreen");
            host.Run("frame 2");
            // The second menu opens with the panel shown and tap-to-start hidden.
            Assert.Equal(new[] { false, true }, new[] { Shown(Menu + "BtnTapToStart"), Shown(Menu + "PnlMenu") });
        }

        [Fact]
        public void PauseMenuOpensInPlayAndLeadsToMainMenuQuitTutorialReviewAndSocialPages()
        {
            Boot("PauseUI");
            var tutorials = Heard<OpenTutorialCommand>();
            var clearAll = Heard<ClearAllMusicCommand>();
            var statuses = Heard<GameStatusChangedEvent>();
            // The host's pause command opens the pause menu and puts the game in Popup status.
            host.Run("pause");
            Assert.True(Shown("PauseUI/UIContainer"));
            Assert.Equal(GameStatus.Popup, MMTools.GameManager.GameStatus);
            // The review and social buttons are checked only through the OpenURL lines they log.
            host.Run("click " + Pause + "ButtonAppReview");
            host.Run("click " + Pause + "SNS/ButtonTwitter");
            Assert.Contains("OpenURL: market://details?id=com.welravia.game", Log);
            Assert.Contains("OpenURL: https://microblog.example/studio_en", Log);
            // The tutorial button closes the pause menu and asks for all tutorials.
            host.Run("click " + Pause + "ButtonTutorial");
            Assert.False(Shown("PauseUI/UIContainer"));
            Assert.Equal(TutorialOpenType.All, tutorials.Single().TutorialOpenType);

            // The pause menu is reopened by command for the quit and main menu steps.
            host.Run("publish OpenPauseUICommand");
            host.Run("click " + Pause + "ButtonQuitGame");
            Assert.Equal("Do you want to quit the game?", Text(Modal + "TextDesc"));
            // Confirming quit with the modal's first button logs Application.Quit.
            host.Run("click " + Modal + "BtnGroup/BtnButton1");
            Assert.Contains("Application.Quit", Log);
            // With an IAP quest event name set and a level as the current scene, the main menu
            // warning opens with the reset notice for the additional cases.
            host.Run("lua Variable[\"CurIAPQuestEventMainName\"] = \"Quest_18\"");
            host.Run("lua Variable[\"CurSceneName\"] = \"Level_03_A\"");
            host.Run("click " + Pause + "ButtonMainMenu");
            Assert.StartsWith("The additional cases you are playing will be reset.\n", Text(Modal + "TextDesc"));
            // Confirming raises GameToMainMenu, closes the pause menu, clears all music and starts
            // the transition; the MainMenu status follows two frames later.
            host.Run("click " + Modal + "BtnGroup/BtnButton1");
            Assert.Contains(statuses, e => e.Status == GameStatus.GameToMainMenu);
            Assert.False(Shown("PauseUI/UIContainer"));
            Assert.Single(clearAll);
            Assert.Contains("[SceneTransition] Level_03_A -> MainMenuScene", Log);
            host.Run("frame 2");
            Assert.Equal(GameStatus.MainMenu, MMTools.GameManager.GameStatus);
            // In the main menu, Escape opens the modal popup; its second button closes it without
            // changing the status.
            host.Run("key Escape");
            Assert.True(Shown("BaseModalPopupUI/UIContainer"));
            host.Run("click " + Modal + "BtnGroup/BtnButton2");
            Assert.Equal(GameStatus.MainMenu, MMTools.GameManager.GameStatus);
        }

        [Fact]
        public void PauseOpensOnlyFromNormalAndSocialPagesFollowTheLanguage()
        {
            Boot("PauseUI");
            // In Event status the pause command does not open the pause menu; OpenPauseUICommand
            // is used once the game is back in Normal.
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Event\"}");
            host.Run("pause");
            Assert.False(Shown("PauseUI/UIContainer"));
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Normal\"}");
            host.Run("publish OpenPauseUICommand");
            // Clicks the three social buttons under ko, ja and the unknown code xx; the nine pages
            // are asserted in that click order.
            foreach (var language in new[] { "ko", "ja", "xx" })
            {
                Localization.Language = language;
                foreach (var button in new[] { "Facebook", "NaverCommunity", "Instagram" }) host.Run("click " + Pause + "SNS/Button" + button);
            }
            // Keeps the log lines that start with Application.OpenURL, in order, and cuts their
            // first 21 characters (that prefix plus the colon and space), leaving only the
            // address.
            var urls = Log.Split('\n').Where(l => l.StartsWith("Application.OpenURL")).Select(l => l.Substring(21).Trim()).ToArray();
            // For xx, the first button gives the same page as the ja run and the other two give
            // the same pages as the ko run.
            Assert.Equal(new[] { "https://social.example/studio/", "http://community.example/studio", "https://photos.example/studio_kr/",
                "https://social.example/studio-en/", "https://forum.example/studio/ja", "https://photos.example/studio_en/",
                "https://social.example/studio-en/", "http://community.example/studio", "https://photos.example/studio_kr/" }, urls);
        }

        [Fact]
        public void LanguagePickerSetsStoresAndAnnouncesTheLanguageAndTheViewsFollow()
        {
            // The stored language is set before boot, so booting restores English from it.
            ObscuredPrefs.SetString("Key_Language", "en");
            // With this save flag set, the hint board is shown at boot; the later hint test boots
            // without it and finds the board hidden.
            GameDataEditor.GDEDataManager.SetBool("SaveData", "isUsingTeatime", true);
            Boot("MenuScreen", "PauseUI", "HintUI", "BaseLanguageUI");
            Assert.Equal("en", Localization.Language);
            var changes = Heard<LanguageChangedEvent>();
            host.Run("publish OpenLanguageUICommand");
            // The picker opens with the toggle for the current language on.
            Assert.True(Host.Find(Lang + "ToggleGroupLanguage/ToggleEnglish").GetComponent<Toggle>().isOn);
            Assert.Equal("Search the laboratory", Text(Board + "/ImageBackground/TextHint"));
            // Choosing Japanese sets and stores the language, swaps the menu title image and
            // updates the hint text.
            host.Run("toggle " + Lang + "ToggleGroupLanguage/ToggleJapanese");
            Assert.Equal(("ja", "ja"), (Localization.Language, ObscuredPrefs.GetString("Key_Language")));
            Assert.Equal(new[] { true, false }, new[] { Shown(Menu + "Background/ImgTitleJP"), Shown(Menu + "Background/ImgTitle") });
            Assert.Equal("실험실을 조사하자", Text(Board + "/ImageBackground/TextHint"));
            // Choosing Simplified Chinese hides the pause menu's social group. activeSelf is
            // checked because the pause menu is not open, so activeInHierarchy would be false
            // anyway.
            host.Run("toggle " + Lang + "ToggleGroupLanguage/ToggleChineseSimplified");
            Assert.False(Host.Find(Pause + "SNS").activeSelf);
            Assert.Equal(new[] { "ja", "zhchs" }, changes.Select(c => c.Language));

            // Toggling the language that is already chosen sends no new LanguageChangedEvent, so
            // the count stays at 2.
            host.Run("toggle " + Lang + "ToggleGroupLanguage/ToggleChineseSimplified");
            Assert.Equal(2, changes.Count);
            host.Run("click " + Lang + "ButtonClose");
            Assert.False(Shown("BaseLanguageUI/UIContainer"));
        }

        [Fact]
        public void QuestPopupShowsTheQuestAndItsButtonsAcceptCancelOrGoBack()
        {
            host = Start();
            // The quest popup needs a level: the level scene is loaded, the level layout and the
            // player are spawned, and only then the popup.
            Localization.Language = "en";
            var sounds = Heard<PlayUIEffectSoundCommand>();
            host.Run("publish LoadSceneCommand {\"SceneName\":\"Level_03_A\"}");
            host.Run("frame 2");
            Host.Spawn(Layout("Level.prefab"));
            host.Run("spawn Prefabs/Characters/Player");
            host.Run("spawn Prefabs/UI/BaseQuestPopupUI");
            host.Run("frame 2");
            // Quest_1_1 fills the header and footer, picks the intermediate book sprite, plays the
            // pen sound and sets Popup status.
            host.Run("publish ShowQuestPopupUICommand {\"QuestInfo\":\"Quest_1_1\"}");
            Assert.Equal(("A Light in the Laboratory", "Knock on the laboratory door"), (Text(Quest + "TextHeader"), Text(Quest + "TextFooter")));
            Assert.Equal("UI_QuestPopup_BookFullIntermediate", Host.Find(Quest + "BtnBook").GetComponent<Image>().sprite.name);
            Assert.Equal("pen", sounds.Single().SoundName);
            Assert.Equal(GameStatus.Popup, MMTools.GameManager.GameStatus);
            // After cancel and two frames, the player is at (2, 1, 0) and the status is back to
            // Normal.
            host.Run("click " + Quest + "BtnCancel");
            host.Run("frame 2");
            Assert.Equal(new Vector3(2, 1, 0), Host.Find("Player").transform.position);
            Assert.Equal(GameStatus.Normal, MMTools.GameManager.GameStatus);
            // Escape closes the popup like cancel and also returns the status to Normal.
            host.Run("publish ShowQuestPopupUICommand {\"QuestInfo\":\"Quest_3_1\"}");
            host.Run("key Escape");
            Assert.False(Shown("BaseQuestPopupUI/UIContainer"));
            Assert.Equal(GameStatus.Normal, MMTools.GameManager.GameStatus);

            bool accepted = false;
            // Published straight on the aggregator so an OkCallback delegate can be attached,
            // which a JSON publish through the host cannot carry.
            uFrameKernel.EventAggregator.Publish(new ShowQuestPopupUICommand { QuestInfo = new EventDetailInfo("Quest_3_1"), OkCallback = () => accepted = true });
            // The book button runs the callback and closes the popup.
            host.Run("click " + Quest + "BtnBook");
            Assert.True(accepted);
            Assert.False(Shown("BaseQuestPopupUI/UIContainer"));
        }

        [Fact]
        public void QuestPopupPicksTheBookAndCancelWithoutAPositionOnlyGivesTheStatusBack()
        {
            Boot("BaseQuestPopupUI");
            // Each case is quest, language and expected sprite. The first quest uses a
            // language-suffixed sprite for zhchs and the plain one for en, and Quest_17_1 gets the
            // last-book sprite.
            foreach (var (quest, language, sprite) in new[] { ("Quest_0_1", "zhchs", "UI_QuestPopup_BookFullFirst_zhchs"), ("Quest_0_1", "en", "UI_QuestPopup_BookFullFirst"), ("Quest_17_1", "en", "UI_QuestPopup_BookFullLast") })
            {
                Localization.Language = language;
                host.Run("publish ShowQuestPopupUICommand {\"QuestInfo\":\"" + quest + "\"}");
                Assert.Equal(sprite, Host.Find(Quest + "BtnBook").GetComponent<Image>().sprite.name);
                // No level or player exists here, yet cancel still restores Normal status after
                // one frame.
                host.Run("click " + Quest + "BtnCancel");
                host.Run("frame");
                Assert.Equal(GameStatus.Normal, MMTools.GameManager.GameStatus);
            }
        }

        [Fact]
        public void HintBoardHoldsTheNextHintAndShowsHidesAndRefreshesOnItsEvents()
        {
            // The flag is set before boot so the board is shown from the start.
            GameDataEditor.GDEDataManager.SetBool("SaveData", "isUsingTeatime", true);
            Localization.Language = "en";
            Boot("HintUI");
            string Hint() { return Text(Board + "/ImageBackground/TextHint"); }
            bool Visible() { return Host.Find(Board).GetComponent<DoozyUI.UIElement>().isVisible; }
            // At boot the board is shown but collapsed; the toggle button expands and collapses it
            // without hiding it.
            Assert.Equal(("Search the laboratory", true, false), (Hint(), Shown(Board), Visible()));
            host.Run("click " + Board + "/ButtonToggleHint");
            Assert.True(Visible());
            host.Run("click " + Board + "/ButtonToggleHint");
            Assert.Equal((false, true), (Visible(), Shown(Board)));

            // Finishing the first entry of Quest_1 and ending its conversation moves the hint on
            // and hides the board until ShowHintUICommand shows it expanded again.
            QuestLog.SetQuestEntryState("Quest_1", 1, QuestState.Success);
            host.Run("publish ConversationEvent {\"ConversationType\":\"Quest\",\"ConversationInfo\":{\"EventDetailInfo\":\"Quest_1_1\"}}");
            Assert.Equal(("Ask Poole", false), (Hint(), Shown(Board)));
            host.Run("publish ShowHintUICommand");
            Assert.True(Shown(Board) && Visible());
            // A time shift hides the board again.
            host.Run("publish TimeShiftEvent");
            Assert.False(Shown(Board));
            host.Run("publish ShowHintUICommand");
            // A debug change to an Event condition on Quest_1_1 also hides the board.
            host.Run("publish EventConditionDataChangedFromDebugEvent {\"EventConditionType\":\"Event\",\"EventDetailInfo\":\"Quest_1_1\"}");
            Assert.False(Shown(Board));
            // Starting the IAP quest event Quest_18 replaces the hint text.
            host.Run("publish IAPQuestEventEvent {\"IAPQuestEventMainName\":\"Quest_18\",\"State\":\"Start\"}");
            Assert.Equal("Walk into the fog", Hint());
        }

        [Fact]
        public void HintBoardLeavesEndingsAndIgnoresOtherDebugChangesAndNeedsTeatime()
        {
            Localization.Language = "en";
            Boot("HintUI");
            // Without the save flag the board starts hidden; ShowHintUICommand shows it for the
            // checks below.
            Assert.False(Shown(Board));
            host.Run("publish ShowHintUICommand");
            // None of these hides the board: a Quest_4_1 conversation, a debug Event change on
            // Quest_1_0 and a debug Variable change on Quest_1_1.
            foreach (var e in new[] { "ConversationEvent {\"ConversationType\":\"Quest\",\"ConversationInfo\":{\"EventDetailInfo\":\"Quest_4_1\"}}",
                "EventConditionDataChangedFromDebugEvent {\"EventConditionType\":\"Event\",\"EventDetailInfo\":\"Quest_1_0\"}",
                "EventConditionDataChangedFromDebugEvent {\"EventConditionType\":\"Variable\",\"EventDetailInfo\":\"Quest_1_1\"}" })
            {
                host.Run("publish " + e);
                Assert.True(Shown(Board));
            }
            // With Quest_1 to Quest_4 all succeeded there is no next hint, so the text is empty
            // after a time shift and stays empty after a language change.
            foreach (var quest in new[] { "Quest_1", "Quest_2", "Quest_3", "Quest_4" }) QuestLog.SetQuestState(quest, QuestState.Success);
            host.Run("publish TimeShiftEvent");
            Assert.Equal("", Text(Board + "/ImageBackground/TextHint"));
            host.Run("publish LanguageChangedEvent {\"Language\":\"ja\"}");
            Assert.Equal("", Text(Board + "/ImageBackground/TextHint"));
        }

        [Fact]
        public void SystemMessagesShowInPiecesOnTopThenFadeAndTheirPiecesAreReused()
        {
            Boot("GameMessageUI");
            host.Run("publish ShowSystemMessageCommand {\"Message\":\"One\"}");
            host.Run("publish ShowSystemMessageCommand {\"Message\":\"Two\"}");
            // After one frame both messages show in publish order, each in its own piece.
            host.Run("frame");
            var layer = Host.Find("GameMessageUI/UIContainer").transform;
            string Texts() { return string.Join(",", layer.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponentInChildren<TMP_Text>().text)); }
            Assert.Equal("One,Two", Texts());
            // Waits 0.1 seconds past the show and fade time, after which every piece is inactive.
            host.Run("wait " + (GameMessageUIController.ShowTime + GameMessageUIController.FadeTime + 0.1f));
            Assert.Equal("", Texts());
            host.Run("publish ShowSystemMessageCommand {\"Message\":\"Three\"}");
            host.Run("publish ShowSystemMessageCommand {\"Message\":\"Four\"}");
            // The next two messages reuse the two pieces: the layer still has two children, and
            // the second piece's alpha is back at 1.
            Assert.Equal("Three,Four", Texts());
            Assert.Equal(2, layer.childCount);
            Assert.Equal(1f, layer.GetChild(1).GetComponent<CanvasGroup>().alpha);
        }

        [Fact]
        public void DebugContinueGoesOnWithTheConversationOrEndsTheChapterOrTheEnding()
        {
            host = Start();
            Host.Spawn(Layout("DialogueUI.prefab"));
            var chapterEnds = Heard<ChapterDirectionEndEvent>();
            var endings = Heard<FinishEndingDirectionCommand>();
            // IsChapterChanged is set and the status is Event before the conversation starts,
            // setting up the chapter-end case checked later.
            host.Run("lua Variable[\"IsChapterChanged\"] = true");
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Event\"}");
            DialogueManager.StartConversation("GossipTouch/Player");
            // In Event status, continue only advances the conversation to entry 2 and keeps the
            // panel shown.
            host.Run("lua Variable[\"Chapter\"] = 2");
            host.Run("click DialogueUI/ButtonContinue");
            Assert.True(Shown("DialogueUI/Panel"));
            Assert.Contains("Dialogue: The laboratory light is on again.", Log);
            Assert.Equal(2, DialogueManager.CurrentConversationState.subtitle.dialogueEntry.id);

            // In Normal status with no chapter scene loaded, continue raises no chapter end.
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Normal\"}");
            host.Run("click DialogueUI/ButtonContinue");
            Assert.Empty(chapterEnds);
            // With ChapterScene loaded, continue clears IsChapterChanged and raises one
            // ChapterDirectionEndEvent.
            host.Run("publish LoadSceneCommand {\"SceneName\":\"ChapterScene\"}");
            host.Run("click DialogueUI/ButtonContinue");
            Assert.False(DialogueLua.GetVariable("IsChapterChanged").AsBool);
            Assert.Single(chapterEnds);
            // With EndingScene loaded instead, continue raises one FinishEndingDirectionCommand
            // and no further chapter end.
            host.Run("publish UnloadSceneCommand {\"SceneName\":\"ChapterScene\"}");
            host.Run("publish LoadSceneCommand {\"SceneName\":\"EndingScene\"}");
            host.Run("frame");
            host.Run("click DialogueUI/ButtonContinue");
            Assert.Single(chapterEnds);
            Assert.Single(endings);
        }
    }
}
