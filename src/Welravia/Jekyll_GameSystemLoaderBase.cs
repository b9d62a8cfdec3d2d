/*
 * The GameManager controller is created first because its own view model is built from it. The
 * remaining entries are independent single registrations.
 */
namespace Welravia {
    using uFrame.IOC;
    using uFrame.Kernel;
    using UnityEngine;
    using UniRx;
    using uFrame.MVVM;

    /// <summary>
    /// Generated loader base; Load registers the controllers, the view-model managers and the
    /// named view models.
    /// </summary>
    public class Jekyll_GameSystemLoaderBase : SystemLoader {
        
        public Jekyll_GameSystemLoaderBase() {
        }
        
        public override void Load() {
            // Kept in a local so the same instance both registers as a controller and creates the
            // "GameManager" view model.
            var gameManagerController = new GameManagerController();
            Container.RegisterController(gameManagerController);
            Container.RegisterViewModel(gameManagerController.CreateGameManager(), "GameManager");
            Container.RegisterController(new BaseObjectController());
            Container.RegisterController(new BaseCharacterController());
            Container.RegisterController(new BasePlayerController());
            Container.RegisterController(new BaseNPCController());
            // NPCs, items and event tiles each get a base and a derived controller, registered as
            // separate instances.
            Container.RegisterController(new NPCController());
            Container.RegisterController(new BaseItemController());
            Container.RegisterController(new ItemController());
            Container.RegisterController(new BaseEventTileController());
            Container.RegisterController(new EventTileController());
            Container.RegisterController(new BasePortalController());
            // Each manager is a new instance, so view models of different types are tracked in
            // separate collections.
            Container.RegisterViewModelManager(new ViewModelManager<BaseObjectViewModel>());
            Container.RegisterViewModelManager(new ViewModelManager<BaseCharacterViewModel>());
            Container.RegisterViewModelManager(new ViewModelManager<BasePlayerViewModel>());
            Container.RegisterViewModelManager(new ViewModelManager<BaseNPCViewModel>());
            Container.RegisterViewModelManager(new ViewModelManager<NPCViewModel>());
            Container.RegisterViewModelManager(new ViewModelManager<BaseItemViewModel>());
            Container.RegisterViewModelManager(new ViewModelManager<ItemViewModel>());
            Container.RegisterViewModelManager(new ViewModelManager<BaseEventTileViewModel>());
            Container.RegisterViewModelManager(new ViewModelManager<EventTileViewModel>());
            Container.RegisterViewModelManager(new ViewModelManager<BasePortalViewModel>());
            Container.RegisterViewModelManager(new ViewModelManager<BaseUIViewModel>());
            Container.RegisterController(new BaseUIController());
            Container.RegisterViewModelManager(new ViewModelManager<BasePopupUIViewModel>());
            Container.RegisterController(new BasePopupUIController());
            // MainMenuRoot starts with IsFirstMainMenuSinceLogin set to true on every Load.
            Container.RegisterViewModel(new MainMenuRootViewModel(EventAggregator) { IsFirstMainMenuSinceLogin = true }, "MainMenuRoot");
            Container.RegisterController(new MenuScreenController());
            Container.RegisterViewModelManager(new ViewModelManager<GameMessageUIViewModel>());
            Container.RegisterController(new GameMessageUIController());
            // ConversationManager is given its own new QuestManager at registration.
            Container.RegisterViewModel(new ConversationManagerViewModel(EventAggregator) { QuestManager = new QuestManager() }, "ConversationManager");
            Container.RegisterController(new DebugUIRootController());
            Container.RegisterController(new BaseDebugUIController());
            Container.RegisterController(new BaseConvenienceDebugUIController());
            Container.RegisterViewModelManager(new ViewModelManager<BaseDebugUIViewModel>());
            Container.RegisterViewModelManager(new ViewModelManager<BaseConvenienceDebugUIViewModel>());
            Container.RegisterController(new LondonJournalController());
            Container.RegisterController(new QuestJournalController());
            Container.RegisterController(new MapUIController());
            Container.RegisterController(new MapPieceController());
            Container.RegisterController(new KeywordBarController());
            Container.RegisterController(new LetterCursorController());
            Container.RegisterController(new ReadLetterMinigameUIController());
            Container.RegisterController(new GameHUDUIController());
        }
    }
}
