/*
 * Drives the title menu screen. Awake looks up the buttons, title images and version label by
 * their names under the UI container, and Bind connects each button to its click method.
 * Initialize localizes the labels, sets whether Reset can be pressed, chooses between the
 * tap-to-start button and the menu panel, and writes the version text. Whether a saved entry
 * exists under Key_DSData decides whether Reset is enabled, whether Play reads Start or Continue,
 * and whether Play starts a new game or continues. The labels are refreshed when the language
 * changes and when game data finishes loading. Other actions are sent as published commands.
 */
namespace Welravia
{
    using CodeStage.AntiCheat.ObscuredTypes;
    using UniRx;
    using UnityEngine;
    using uFrame.IOC;
    using uFrame.MVVM.Bindings;
    using UnityEngine.SceneManagement;
    using GameDataEditor;
    using uFrame.Kernel;
    using PixelCrushers.DialogueSystem;
    using UnityEngine.UI;
    using TMPro;
    using UnityEngine.Events;
    using System.Collections;

    public class MenuScreenView : MenuScreenViewBase
    {
        [Inject("MainMenuRoot")]
        public MainMenuRootViewModel mainMenuRoot;

        /// <summary>
        /// Panel holding the menu buttons and the Terms group. This code only ever activates it, in
        /// SetupMenuScreenTitle or after tap-to-start.
        /// </summary>
        private Transform _trPnlMenu;
        private Button _btnPlayGame;
        private Button _btnIllustGallery;
        private Button _btnCredit;
        private Button _btnLanguage;
        private Button _btnReset;
        private Button _btnCloudService;

        private TextMeshProUGUI _version;

        private Button _btnTermsOfService;
        private Button _btnPrivacyPolicy;

        /// <summary>
        /// One title image per language group. SetTitleLogo hides all four and then shows one.
        /// </summary>
        private GameObject _titleEn;
        private GameObject _titleJP;
        private GameObject _titleCHS;
        private GameObject _titleCHT;

        private Button _btnTapToStart;

        protected override void Awake()
        {
            base.Awake();

            // Every lookup below depends on these exact child names and paths. A missing child
            // makes Find return null, and the chained GetComponent then throws during Awake.
            _btnTapToStart = uiContainer.transform.Find("BtnTapToStart").GetComponent<Button>();

            Transform background = uiContainer.transform.Find("Background");
            _titleEn = background.Find("ImgTitle").gameObject;
            _titleJP = background.Find("ImgTitleJP").gameObject;
            _titleCHS = background.Find("ImgTitleCNSC").gameObject;
            _titleCHT = background.Find("ImgTitleCNTC").gameObject;

            _trPnlMenu = uiContainer.transform.Find("PnlMenu");

            _btnPlayGame = _trPnlMenu.Find("BtnPlayGame").GetComponent<Button>();
            _btnCredit = _trPnlMenu.Find("BtnCredit").GetComponent<Button>();
            _btnLanguage = _trPnlMenu.Find("BtnLanguage").GetComponent<Button>();
            _btnReset = _trPnlMenu.Find("BtnReset").GetComponent<Button>();
            _btnCloudService = _trPnlMenu.Find("BtnCloudService").GetComponent<Button>();

            _version = background.Find("TextVersion").GetComponent<TextMeshProUGUI>();

            // These two sit under a Terms child of the menu panel, hence the path form.
            _btnTermsOfService = _trPnlMenu.Find("Terms/BtnTermsOfService").GetComponent<Button>();
            _btnPrivacyPolicy = _trPnlMenu.Find("Terms/BtnPrivacyPolicy").GetComponent<Button>();
        }

        public override void Bind()
        {
            base.Bind();
            Debug.Log("_btnTapToStart == null : " + (_btnTapToStart == null));
            // The tap handler is a coroutine, so it is started with StartCoroutine rather than
            // called directly.
            this.BindButtonToHandler(_btnTapToStart, () => StartCoroutine(OnTapToStartButtonClicked()));
            this.BindButtonToHandler(_btnPlayGame, () => OnPlayGameButtonClicked());
            this.BindButtonToHandler(_btnLanguage, () => OnLanguageButtonClicked());
            this.BindButtonToHandler(_btnReset, () => OnResetButtonClicked());
            this.BindButtonToHandler(_btnCloudService, () => OnCloudServiceButtonClicked());
            this.BindButtonToHandler(_btnTermsOfService, () => OnTermsOfServiceButtonClicked());
            this.BindButtonToHandler(_btnPrivacyPolicy, () => OnPrivacyPolicyButtonClicked());           
        }

        protected override void Initialize()
        {
            Debug.Log("[MenuScreen - Initialize]");
            
            base.Initialize();

            // LocalizeUI already calls SetTitleLogo, and SetupMenuScreenTitle calls it again on
            // the first menu visit. Both calls produce the same logo for the current language.
            LocalizeUI();
            SetupResetButton();
            SetupMenuScreenTitle();
            SetVersion();
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();            

            // A language change redoes only the localized parts; the Reset state and version text
            // stay as Initialize set them.
            this.OnEvent<LanguageChangedEvent>().Subscribe(_ =>
            {
                LocalizeUI();
            })
            .DisposeWith(this);            
        }

        private void LocalizeUI()
        {
            SetupPlayGameButtonTitle();
            SetTitleLogo();
        }

        private void SetupResetButton()
        {
            // The same key test drives the Play label and OnPlayGameButtonClicked, so all three
            // agree on whether saved data exists.
            if (ObscuredPrefs.HasKey("Key_DSData"))
            {
                _btnReset.interactable = true;
            }
            else
            {
                _btnReset.interactable = false;
            }
        }

        private void SetTitleLogo()
        {
            _titleEn.SetActive(false);
            _titleJP.SetActive(false);
            _titleCHS.SetActive(false);
            _titleCHT.SetActive(false);

            // Example: "ja" shows only the Japanese image. "en", "kr", "ko" and any unlisted code
            // such as "fr" fall back to the English image.
            string language = Localization.Language;

            switch (language)
            {
                case "en":
                case "kr":
                case "ko":
                    _titleEn.SetActive(true);
                    break;
                case "ja":
                    _titleJP.SetActive(true);
                    break;
                case "zhchs":
                    _titleCHS.SetActive(true);
                    break;
                case "zhcht":
                    _titleCHT.SetActive(true);
                    break;
                default:
                    _titleEn.SetActive(true);
                    break;
            }
        }

        private void SetupPlayGameButtonTitle()
        {
            // The label is looked up under the Play button on each call, since this runs on every
            // language change and data load.
            TextMeshProUGUI title = _btnPlayGame.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            
            if (!ObscuredPrefs.HasKey("Key_DSData"))
            {
                title.text = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_vStart);
            }
            else
            {
                title.text = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Continue);
            }
        }

        private void SetupMenuScreenTitle()
        {
            // On the first menu since login, the player taps to start before the panel appears. On
            // later visits the panel is shown at once.
            if (mainMenuRoot.IsFirstMainMenuSinceLogin)
            {
                SetTitleLogo();
                _btnTapToStart.gameObject.SetActive(true);
            }
            else
            {
                _trPnlMenu.gameObject.SetActive(true);
            }
        }
        
        private IEnumerator OnTapToStartButtonClicked()
        {
            Debug.Log("[MenuScreen - TapToStart]");

            _btnTapToStart.gameObject.SetActive(false);

            // The one-second wait leaves a gap between hiding the tap button and showing the
            // panel.
            yield return new WaitForSeconds(1f);

            _trPnlMenu.gameObject.SetActive(true);
        }

        private void OnPlayGameButtonClicked()
        {
            // Disabling the buttons first stops repeat clicks from sending a second new-game or
            // continue command. Only Reset is ever set again here, by SetupResetButton.
            SetButtonInteractable(false);

            Publish(new ClearMusicCommand() { SoundLayer = SoundLayer.Menu });
            Publish(new RefreshMusicCommand(1f, 1.5f));

            // Without a saved entry the player starts a new game; with one, the menu continues
            // from it.
            if (!ObscuredPrefs.HasKey("Key_DSData"))
            {
                MenuScreen.ExecuteSelectNewGame();
            }
            else
            {
                MenuScreen.ExecuteSelectContinue();
            }
        }

        private void OnLanguageButtonClicked()
        {
            Publish(new OpenLanguageUICommand());
        }

        private void OnTermsOfServiceButtonClicked()
        {
            // Only the Korean language code gets the Korean page; every other language opens the
            // English page in the system browser.
            if (string.Equals(Localization.Language, "ko"))
            {
                Application.OpenURL("http://www.game-studio.example/home/terms-of-service-kor.html");
            }
            else
            {
                Application.OpenURL("http://www.game-studio.example/home/terms-of-service-eng.html");
            }
        }

        /// <summary>
        /// Same language rule as the terms link.
        /// </summary>
        private void OnPrivacyPolicyButtonClicked()
        {
            if (string.Equals(Localization.Language, "ko"))
            {
                Application.OpenURL("http://www.game-studio.example/home/privacy-policy-kor.html");
            }
            else
            {
                Application.OpenURL("http://www.game-studio.example/home/privacy-policy-eng.html");
            }
        }

        private void SetButtonInteractable(bool active)
        {
            _btnPlayGame.interactable = active;
            _btnCredit.interactable = active;
            _btnLanguage.interactable = active;
            _btnReset.interactable = active;
            _btnTermsOfService.interactable = active;
            _btnPrivacyPolicy.interactable = active;
        }

        private void SetVersion()
        {
            // Example: a game version 1.2.0 and a database version 5 give the label v1.2.0(5).
            _version.text = string.Format("v{0}({1})", MMTools.GetGameVersion(), DialogueManager.DatabaseManager.DefaultDatabase.version);
        }

        private void OnResetButtonClicked()
        {
            // Data is reset only through the popup's first button. The second button is given only
            // its label.
            Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_DataReset),
                Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_ResetData_Description),
                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_ResetData),
                Button1Callback = () => StartCoroutine(OnAllDataResetPopupYesClicked()),
                Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Cancel)
            });
        }

        private IEnumerator OnAllDataResetPopupYesClicked()
        {
            Debug.Log("[MenuScreen - OnPopupResetYesClicked]");

            // The load command follows the reset, and the confirmation message is shown half a
            // second later rather than straight away.
            Publish(new ResetAllDataCommand());
            Publish(new LoadAllDataCommand());

            yield return new WaitForSeconds(0.5f);

            Publish(new ShowSystemMessageCommand()
            {
                Message = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_SystemMessage_AllDataResetDone)
            });
        }

        private void OnCloudServiceButtonClicked()
        {
            // Without a connection, a notice popup with a single close button appears instead of
            // the cloud UI.
            if (MMTools.IsInternetConnected())
            {
                Publish(new OpenCloudServiceUICommand());
            }
            else
            {
                Publish(new ShowModalPopupCommand()
                {
                    Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Notification),
                    Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_InternetConnectionFailed),
                    Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close)
                });
            }
        }
        
        protected override void OnLoadGameDataCompletedEvent()
        {
            // Once game data has loaded, the presence of the Key_DSData entry may differ, so the
            // Play label and the Reset state are recomputed.
            base.OnLoadGameDataCompletedEvent();

            SetupPlayGameButtonTitle();
            SetupResetButton();
        }

        /// <summary>
        /// Public and not bound in Bind, so it must be called from elsewhere. The popup's confirm
        /// button calls Application.Quit.
        /// </summary>
        public void OnQuitPopupClicked()
        {
            Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_QuitGame),
                Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_QuitGame_Description),
                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Confirm),
                Button1Callback = Application.Quit,
                Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Cancel)
            });
        }
    }
}
