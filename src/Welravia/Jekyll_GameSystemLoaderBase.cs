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
            var gameManagerController = new GameManagerController();
            Container.RegisterController(gameManagerController);
            Container.RegisterViewModel(gameManagerController.CreateGameManager(), "GameManager");
            Container.RegisterController(new BaseObjectController());
            Container.RegisterController(new BaseCharacterController());
            Container.RegisterController(new BasePlayerController());
            Container.RegisterController(new BaseNPCController());
            Container.RegisterController(new NPCController());
            Container.RegisterController(new BaseItemController());
            Container.RegisterController(new ItemController());
            Container.RegisterController(new BaseEventTileController());
            Container.RegisterController(new EventTileController());
            Container.RegisterController(new BasePortalController());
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
            Container.RegisterController(new GameHUDUIController());
        }
    }
}
