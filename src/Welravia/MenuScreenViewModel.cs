/*
 * Wires the main menu screen. The view model exposes two signals, one for a new game and one for
 * continuing, and the controller attaches handlers to them in Initialize. Either handler ends in
 * StartGame, which marks the menu's first visit as over and publishes a scene transition from the
 * main menu scene to the chosen level. A new game picks the quest with the lowest game order and
 * takes its first entry level. A continue publishes the load command and then reads the scene name
 * from the dialogue variables. Bind must run before the signals or the flag are used, since it
 * creates them.
 */
namespace Welravia
{
    using System.Linq;
    using PixelCrushers.DialogueSystem;
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.MVVM.ViewModels;

    /// <summary>
    /// Carries no data beyond the Sender that ExecuteSelectNewGame sets.
    /// </summary>
    public class SelectNewGameCommand : ViewModelCommand
    {
    }

    public class SelectContinueCommand : ViewModelCommand
    {
    }

    /// <summary>
    /// What the main menu remembers between its visits: whether this is the first since the game
    /// started.
    /// </summary>
    public partial class MainMenuRootViewModelBase : ViewModel
    {
        /// <summary>
        /// Created in Bind. Until then it is null, and reading or writing IsFirstMainMenuSinceLogin
        /// throws a NullReferenceException.
        /// </summary>
        private P<bool> _IsFirstMainMenuSinceLoginProperty;

        public MainMenuRootViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
            // Created after base.Bind has run. Each call to Bind replaces the property object with
            // a new one.
            _IsFirstMainMenuSinceLoginProperty = new P<bool>(this, "IsFirstMainMenuSinceLogin");
        }

        public virtual P<bool> IsFirstMainMenuSinceLoginProperty
        {
            get
            {
                return _IsFirstMainMenuSinceLoginProperty;
            }
            set
            {
                _IsFirstMainMenuSinceLoginProperty = value;
            }
        }

        public virtual bool IsFirstMainMenuSinceLogin
        {
            get
            {
                return IsFirstMainMenuSinceLoginProperty.Value;
            }
            set
            {
                IsFirstMainMenuSinceLoginProperty.Value = value;
            }
        }
    }

    public class MainMenuRootViewModel : MainMenuRootViewModelBase
    {
        public MainMenuRootViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// The main menu screen: a new game or a continue reaches its controller.
    /// </summary>
    public partial class MenuScreenViewModelBase : BaseUIViewModel
    {
        private Signal<SelectNewGameCommand> _SelectNewGame;

        private Signal<SelectContinueCommand> _SelectContinue;

        public MenuScreenViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
            // Both signals are made here. Calling ExecuteSelectNewGame or ExecuteSelectContinue
            // before Bind would dereference null.
            _SelectNewGame = new Signal<SelectNewGameCommand>(this);
            _SelectContinue = new Signal<SelectContinueCommand>(this);
        }

        public virtual Signal<SelectNewGameCommand> SelectNewGame
        {
            get
            {
                return _SelectNewGame;
            }
            set
            {
                _SelectNewGame = value;
            }
        }

        public virtual Signal<SelectContinueCommand> SelectContinue
        {
            get
            {
                return _SelectContinue;
            }
            set
            {
                _SelectContinue = value;
            }
        }

        public virtual void ExecuteSelectNewGame()
        {
            // Sends a fresh command with this view model as Sender. The handler that the
            // controller set in Initialize then runs.
            SelectNewGame.OnNext(new SelectNewGameCommand { Sender = this });
        }

        public virtual void ExecuteSelectContinue()
        {
            SelectContinue.OnNext(new SelectContinueCommand { Sender = this });
        }
    }

    public class MenuScreenViewModel : MenuScreenViewModelBase
    {
        public MenuScreenViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// Starts the game from the main menu: a new game at the first level of the first quest in game
    /// order, a continue in the scene the save was made in; either leaves the menu's first visit.
    /// </summary>
    public class MenuScreenController : BaseUIController
    {
        [Inject("MainMenuRoot")]
        public MainMenuRootViewModel MainMenuRoot { get; set; }

        public override ViewModel CreateEmpty()
        {
            return new MenuScreenViewModel(EventAggregator);
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            var menuScreen = (MenuScreenViewModel)viewModel;
            // The lambdas ignore the command and use the captured view model. Setting Action
            // replaces any earlier handler on the signal.
            menuScreen.SelectNewGame.Action = _ => SelectNewGame(menuScreen);
            menuScreen.SelectContinue.Action = _ => SelectContinue(menuScreen);
        }

        public virtual void SelectNewGame(MenuScreenViewModel viewModel)
        {
            // Orders every database item by its "QuestGameOrder" quest field, read as an int, and
            // takes the first. OrderBy is stable, so on a tie the item earlier in the database
            // wins. An empty item list makes First throw.
            var firstQuest = DialogueManager.MasterDatabase.items.OrderBy(item => DialogueLua.GetQuestField(item.Name, "QuestGameOrder").AsInt).First();
            // Takes the quest's "Entry_1_Level" text up to its first comma. A value of "03_A,03_B"
            // gives the scene "Level_03_A", and a value with no comma is used whole.
            StartGame("Level_" + DialogueLua.GetQuestField(firstQuest.Name, "Entry_1_Level").AsString.Split(',')[0]);
        }

        /// <summary>
        /// The saved story is applied again first, so the scene is the one the save holds.
        /// </summary>
        public virtual void SelectContinue(MenuScreenViewModel viewModel)
        {
            // Swapping these two lines would read CurSceneName before the load command is
            // published.
            Publish(new LoadAllDataCommand());
            StartGame(DialogueLua.GetVariable("CurSceneName").AsString);
        }

        void StartGame(string sceneName)
        {
            // The flag is cleared before the transition is published, so anything the transition
            // triggers already sees the menu as visited.
            MainMenuRoot.IsFirstMainMenuSinceLogin = false;
            // Both paths unload the main menu scene and load the target behind a black screen,
            // with a new LevelSceneSettings each time.
            Publish(new SceneTransitionCommand
            {
                UnloadSceneName = "MainMenuScene",
                LoadSceneName = sceneName,
                LoadingType = LoadingType.BlackScreen,
                SceneSettings = new LevelSceneSettings()
            });
        }
    }
}
