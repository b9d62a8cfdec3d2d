/*
 * Forms the root of the object controllers. Each resolved object view model has its
 * SetObjectStatus, SetupObject and Refresh commands pointed at handlers here, and is added to a
 * manager injected as BaseObject. Each handler unpacks the command's sender and argument and
 * forwards them to a virtual method that does nothing at this level. Subclasses change behaviour
 * by overriding SetObjectStatus, SetupObject or Refresh, not the handlers. Disposal removes the
 * view model from the manager after the parent step.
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

    public class BaseObjectControllerBase : Controller
    {
        
        private IViewModelManager<BaseObjectViewModel> _BaseObjectViewModelManager;
    
        public BaseObjectControllerBase()
        {
        }
    
        [Inject("BaseObject")]
        public IViewModelManager<BaseObjectViewModel> BaseObjectViewModelManager
        {
            get
            {
                return _BaseObjectViewModelManager;
            }
            set
            {
                _BaseObjectViewModelManager = value;
            }
        }
        
        public IEnumerable<BaseObjectViewModel> BaseObjectViewModels
        {
            get
            {
                return this.BaseObjectViewModelManager.ViewModels;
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
            this.InitializeBaseObject(((BaseObjectViewModel)(viewModel)));
        }
    
        /// <summary>
        /// Create a  view-model.
        /// </summary>
        public virtual BaseObjectViewModel CreateBaseObject()
        {
            return ((BaseObjectViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
    
        public override ViewModel CreateEmpty()
        {
            return new BaseObjectViewModel(this.EventAggregator);
        }
    
        public virtual void InitializeBaseObject(BaseObjectViewModel viewModel)
        {
            // Each Action is assigned, not added to, so a later assignment replaces the earlier
            // handler.
            viewModel.SetObjectStatus.Action = this.SetObjectStatusHandler;
            viewModel.SetupObject.Action = this.SetupObjectHandler;
            viewModel.Refresh.Action = this.RefreshHandler;
            BaseObjectViewModelManager.Add(viewModel);
        }
    
        /// <summary>
        /// Dispose the view-model.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            ((IViewModelManager)(this.BaseObjectViewModelManager)).Remove(viewModel);
        }
        
        public virtual void Refresh(BaseObjectViewModel viewModel)
        {
        }
        
        public virtual void SetObjectStatusHandler(SetObjectStatusCommand command)
        {
            // The sender is downcast with as, so a sender of another type reaches SetObjectStatus
            // as null.
            this.SetObjectStatus(command.Sender as BaseObjectViewModel, command.Argument);
        }
        
        public virtual void SetupObjectHandler(SetupObjectCommand command)
        {
            // The game object carried by the command becomes SetupObject's second parameter. The
            // character and item controllers use it to fill the game manager's collections.
            this.SetupObject(command.Sender as BaseObjectViewModel, command.Argument);
        }
        
        public virtual void RefreshHandler(RefreshCommand command)
        {
            this.Refresh(command.Sender as BaseObjectViewModel);
        }
        
        /// <summary>
        /// Empty here. The item controller overrides it to write the status onto the view model.
        /// </summary>
        public virtual void SetObjectStatus(BaseObjectViewModel viewModel, ObjectStatus arg)
        {
        }
        
        public virtual void SetupObject(BaseObjectViewModel viewModel, UnityEngine.GameObject arg)
        {
        }
    }
}
