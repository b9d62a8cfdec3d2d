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
            Container.RegisterViewModelManager(new ViewModelManager<BaseUIViewModel>());
            Container.RegisterController(new BaseUIController());
            Container.RegisterViewModelManager(new ViewModelManager<BasePopupUIViewModel>());
            Container.RegisterController(new BasePopupUIController());
        }
    }
}
