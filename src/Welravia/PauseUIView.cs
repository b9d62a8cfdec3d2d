/*
 * Drives the pause menu. It finds its buttons by fixed child paths in Awake, wires them to
 * handlers in Bind, and opens itself on an OpenPauseUICommand, which OnApplicationPause also
 * publishes when the app goes to the background during normal play. Quitting and returning to the
 * main menu both go through a confirmation modal, sent as a ShowModalPopupCommand, whose text
 * gains an extra reset warning while JHTools.IsOnIAPQuestEvent() is true. The social buttons open
 * external pages chosen by Localization.Language. The whole social group is shown or hidden by
 * language, at Initialize and again on each LanguageChangedEvent.
 */
using GameDataEditor;
using Welravia;
using Welravia.Editor.Analytics;
using Welravia.Scene.World;
using PixelCrushers.DialogueSystem;
using Security;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia {
    public class PauseUIView : PauseUIViewBase {


        private Button _appReviewButton;
        private Button _tutorialButton;
        private Button _mainMenuButton;
        private Button _quitGameButton;
        private Button _closeButton;

        /// <summary>
        /// Kept as a GameObject rather than a Button so that SetButtonActiveByLanguage can toggle
        /// all five social buttons at once; those buttons are found beneath it.
        /// </summary>
        private GameObject _snsButtonContainer;
        private Button _youtubeButton;
        private Button _facebookButton;
        private Button _naverCommunityButton;
        private Button _twitterButton;
        private Button _instagramButton;

        private Coroutine _coroutinePauseClickSequence;

        protected override void Awake() {
            base.Awake();
            
            // Every lookup below uses a fixed hierarchy path. If the prefab is renamed or
            // restructured, Find returns null and the next Find or GetComponent call throws, so
            // this method must match the prefab layout.
            Transform groupButton = uiContainer.transform.Find("PanelBackground/GroupButton");
            _appReviewButton = groupButton.Find("ButtonAppReview").GetComponent<Button>();
            _tutorialButton = groupButton.Find("ButtonTutorial").GetComponent<Button>();
            _mainMenuButton = groupButton.Find("ButtonMainMenu").GetComponent<Button>();
            _quitGameButton = groupButton.Find("ButtonQuitGame").GetComponent<Button>();
            _closeButton = groupButton.Find("ButtonClose").GetComponent<Button>();
            _snsButtonContainer = groupButton.Find("SNS").gameObject;
            _youtubeButton = _snsButtonContainer.transform.Find("ButtonYoutube").GetComponent<Button>();
            _facebookButton = _snsButtonContainer.transform.Find("ButtonFacebook").GetComponent<Button>();
            _naverCommunityButton = _snsButtonContainer.transform.Find("ButtonNaverCommunity").GetComponent<Button>();
            _twitterButton = _snsButtonContainer.transform.Find("ButtonTwitter").GetComponent<Button>();
            _instagramButton = _snsButtonContainer.transform.Find("ButtonInstagram").GetComponent<Button>();
        }
        
        public override void Bind() {
            base.Bind();
            
            this.BindButtonToHandler(_appReviewButton, OnAppReviewClicked);
            this.BindButtonToHandler(_tutorialButton, OnTutorialClicked);
            this.BindButtonToHandler(_mainMenuButton, OnMainMenuClicked);
            this.BindButtonToHandler(_quitGameButton, OnQuitGameClicked);
            // The close button maps straight to ExecuteClose, the same call that OnTutorialClicked
            // makes before it opens the tutorial.
            this.BindButtonToHandler(_closeButton, ExecuteClose);
            
            this.BindButtonToHandler(_youtubeButton, OnYoutubeButtonClicked);
            this.BindButtonToHandler(_facebookButton, OnFacebookButtonClicked);
            this.BindButtonToHandler(_naverCommunityButton, OnNaverCommunityButtonClicked);
            this.BindButtonToHandler(_twitterButton, OnTwitterButtonClicked);
            this.BindButtonToHandler(_instagramButton, OnInstagramButtonClicked);
        }
        protected override void SubscribeEvent() {
            base.SubscribeEvent();
            
            // DisposeWith ties each subscription to this view, so it ends when the view is
            // disposed.
            OnEvent<OpenPauseUICommand>().Subscribe(_ => {
                ExecuteShow();
            }).DisposeWith(this);
            
            // Running the check again on a language change keeps the social group in step if the
            // player switches language while the view exists, not only at Initialize.
            OnEvent<LanguageChangedEvent>().Subscribe(_ => {
                SetButtonActiveByLanguage();
            }).DisposeWith(this);
        }

        protected override void Initialize() {
            base.Initialize();
            
            // Marks the pause menu as an on-screen popup on its view model before its first use.
            PauseUI.PopupType = PopupType.OnScreen;
            SetButtonActiveByLanguage();
        }
        
        private void OnAppReviewClicked() {
            MMTools.GoToRateApp();
        }

        private void OnQuitGameClicked() {
            string description = null;
            // When IsOnIAPQuestEvent() holds, the reset warning goes on its own line, joined with
            // \n, above the usual quit description; otherwise only the quit description appears.
            if (JHTools.IsOnIAPQuestEvent()) {
                description = $"{ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_AdditionalCasesWillBeReset)}\n{ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_QuitGame_Description)}";
            }
            else {
                description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_QuitGame_Description);
            }
            
            // Only the first button gets a callback, so Application.Quit runs only when the player
            // confirms; no action is set here for the second button.
            Publish(new ShowModalPopupCommand {
                Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Guide),
                Description = description,
                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Confirm),
                Button1Callback = Application.Quit,
                Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Cancel)
            });
        }
        
        /// <summary>
        /// Mirrors OnQuitGameClicked, with the main-menu description as the text and
        /// ToMainMenuConfirm as the confirm action.
        /// </summary>
        private void OnMainMenuClicked() {
            string description = null;
            if (JHTools.IsOnIAPQuestEvent()) {
                description = $"{ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_AdditionalCasesWillBeReset)}\n{ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_ToMainMenu_Description)}";
            }
            else {
                description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_ToMainMenu_Description);
            }
            
            Publish(new ShowModalPopupCommand {
                Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Guide),
                Description = description,
                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Confirm),
                Button1Callback = ToMainMenuConfirm,
                Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Cancel)
            });
        }

        /// <summary>
        /// Runs only from the confirm button of the modal. It changes the game status first, then
        /// marks the pause UI inactive, clears the music and finally asks for the scene transition.
        /// </summary>
        private void ToMainMenuConfirm() {
            Publish(new GameStatusChangeCommand{ NextStatus = GameStatus.GameToMainMenu });
            PauseUI.IsActive = false;
            Publish(new ClearAllMusicCommand());
            // The scene to unload is read from the dialogue system's Lua variable CurSceneName, so
            // that variable must hold the current scene's name when this runs; MainMenuScene loads
            // behind a black-screen transition.
            Publish(new SceneTransitionCommand {
                UnloadSceneName = DialogueLua.GetVariable("CurSceneName").AsString,
                LoadSceneName = "MainMenuScene",
                LoadingType = LoadingType.BlackScreen
            });
        }
        
        private void OnTutorialClicked() {
            // Closes the pause menu first, then publishes the tutorial request with
            // TutorialOpenType.All.
            ExecuteClose();
            Publish(new OpenTutorialCommand{TutorialOpenType = TutorialOpenType.All});
        }

        private void SetButtonActiveByLanguage() {
            // Only the exact value "zhchs" hides the social group; any other value, null included,
            // reaches the default case and shows it.
            switch (Localization.Language) {
                case "zhchs":
                    _snsButtonContainer.SetActive(false);
                    break;
                default:
                    _snsButtonContainer.SetActive(true);
                    break;
            }
        }
        
        private void OnYoutubeButtonClicked() {
            Application.OpenURL("https://video.example/channel/studio");
        }
        
        private void OnFacebookButtonClicked() {
            // "kr" and "ko" get one page; "en", "ja", "zhcht" and any unlisted value all fall
            // through to the same default page.
            switch (Localization.Language) {
                case "kr":
                case "ko":
                    Application.OpenURL("https://social.example/studio/");
                    break;
                case "en":
                case "ja":
                case "zhcht":
                default:
                    Application.OpenURL("https://social.example/studio-en/");
                    break;
            }
        }
        
        private void OnNaverCommunityButtonClicked() {
            // "en", "ja" and "zhcht" each get their own page; any unlisted value gets the same
            // page as "kr" and "ko".
            switch (Localization.Language) {
                case "kr":
                case "ko":
                    Application.OpenURL("http://community.example/studio");
                    break;
                case "en":
                    Application.OpenURL("https://forum.example/studio/en");
                    break;
                case "ja":
                    Application.OpenURL("https://forum.example/studio/ja");
                    break;
                case "zhcht":
                    Application.OpenURL("https://forum.example/studio/zhcht");
                    break;
                default:
                    Application.OpenURL("http://community.example/studio");
                    break;
            }
        }
        
        private void OnTwitterButtonClicked() {
            // Only "kr"/"ko" and "ja" get their own pages; "en", "zhcht" and any other value share
            // one page.
            switch (Localization.Language) {
                case "kr":
                case "ko":
                    Application.OpenURL("https://microblog.example/studio_kr");
                    break;
                case "en":
                    Application.OpenURL("https://microblog.example/studio_en");
                    break;
                case "ja":
                    Application.OpenURL("https://microblog.example/studio_jp");
                    break;
                case "zhcht":
                    Application.OpenURL("https://microblog.example/studio_en");
                    break;
                default:
                    Application.OpenURL("https://microblog.example/studio_en");
                    break;
            }
        }
        
        private void OnInstagramButtonClicked() {
            // "kr"/"ko" and any unlisted value share one page, and "ja", "en" and "zhcht" share
            // another. The default here differs from the default in OnTwitterButtonClicked.
            switch (Localization.Language) {
                case "kr":
                case "ko":
                    Application.OpenURL("https://photos.example/studio_kr/");
                    break;
                case "ja":
                case "en":
                    Application.OpenURL("https://photos.example/studio_en/");
                    break;
                case "zhcht":
                    Application.OpenURL("https://photos.example/studio_en/");
                    break;
                default:
                    Application.OpenURL("https://photos.example/studio_kr/");
                    break;
            }
        }
        
        
        /// <summary>
        /// Unity calls this with true when the app goes to the background. The pause menu is
        /// requested only if a GameManager exists and its status is Normal, so going to the
        /// background during any other status opens nothing.
        /// </summary>
        private void OnApplicationPause(bool background) {
            if (background && MMTools.GameManager != null && MMTools.GameManager.GameStatus == GameStatus.Normal) {
                Publish(new OpenPauseUICommand());
            }
        }

    }
}
