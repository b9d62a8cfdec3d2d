/*
 * Manages portal view models. Each one resolved by the framework is added to a manager injected as
 * BasePortal, and its SetupNextLevel command is routed to SetupNextLevelHandler. That handler
 * forwards the sending portal to the virtual SetupNextLevel, which is empty here, so what happens
 * on using a portal belongs to an override. Disposal removes the portal after the parent step.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;
    using uFrame.IOC;

    public class BasePortalControllerBase : BaseObjectController
    {
        
        private IViewModelManager<BasePortalViewModel> _BasePortalViewModelManager;
    
        public BasePortalControllerBase()
        {
        }
    
        [Inject("BasePortal")]
        public IViewModelManager<BasePortalViewModel> BasePortalViewModelManager
        {
            get
            {
                return _BasePortalViewModelManager;
            }
            set
            {
                _BasePortalViewModelManager = value;
            }
        }
        
        public IEnumerable<BasePortalViewModel> BasePortalViewModels
        {
            get
            {
                return this.BasePortalViewModelManager.ViewModels;
            }
        }        
    
        /// <summary>
        /// Initialize controller properties. (e.g. Injections, Publish/Subscribe to events, etc)
        /// </summary>
        public override void Setup()
        {
            base.Setup();
        }
    
        /// <summary>
        /// Initialize a view-model after it has been resolved.
        /// </summary>
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The parent initialization runs before the portal wiring. The downcast throws if the
            // view model is not a BasePortalViewModel.
            this.InitializeBasePortal(((BasePortalViewModel)(viewModel)));
        }
    
        /// <summary>
        /// Create a  view-model.
        /// </summary>
        public virtual BasePortalViewModel CreateBasePortal()
        {
            // The GUID string gives each new portal a distinct identifier.
            return ((BasePortalViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
    
        public override ViewModel CreateEmpty()
        {
            return new BasePortalViewModel(this.EventAggregator);
        }
    
        public virtual void InitializeBasePortal(BasePortalViewModel viewModel)
        {
            viewModel.SetupNextLevel.Action = this.SetupNextLevelHandler;
            BasePortalViewModelManager.Add(viewModel);
        }
    
        /// <summary>
        /// Dispose the view-model.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            ((IViewModelManager)(this.BasePortalViewModelManager)).Remove(viewModel);
        }
        
        public virtual void SetupNextLevel(BasePortalViewModel viewModel)
        {
        }
        
        public virtual void SetupNextLevelHandler(SetupNextLevelCommand command)
        {
            // No argument is forwarded; only the sender is passed, downcast with as, so it is null
            // if the sender is not a portal.
            this.SetupNextLevel(command.Sender as BasePortalViewModel);
        }
    }
}
