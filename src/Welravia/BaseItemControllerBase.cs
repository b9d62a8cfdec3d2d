/*
 * Maintains the set of item view models known to this controller, held in a manager injected under
 * the name BaseItem. A resolved view model enters it in Initialize once the parent initialization
 * is done, and leaves it in DisposingViewModel once the parent disposal is done. CreateBaseItem
 * and CreateEmpty produce new items; the first goes through Create with a fresh GUID identifier.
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

    public class BaseItemControllerBase : BaseObjectController
    {
        
        private IViewModelManager<BaseItemViewModel> _BaseItemViewModelManager;
    
        public BaseItemControllerBase()
        {
        }
    
        [Inject("BaseItem")]
        public IViewModelManager<BaseItemViewModel> BaseItemViewModelManager
        {
            get
            {
                return _BaseItemViewModelManager;
            }
            set
            {
                _BaseItemViewModelManager = value;
            }
        }
        
        public IEnumerable<BaseItemViewModel> BaseItemViewModels
        {
            get
            {
                return this.BaseItemViewModelManager.ViewModels;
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
            // The downcast throws for any view model that is not a BaseItemViewModel, so this
            // controller must only be given items.
            this.InitializeBaseItem(((BaseItemViewModel)(viewModel)));
        }
    
        /// <summary>
        /// Create a  view-model.
        /// </summary>
        public virtual BaseItemViewModel CreateBaseItem()
        {
            return ((BaseItemViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
    
        public override ViewModel CreateEmpty()
        {
            return new BaseItemViewModel(this.EventAggregator);
        }
    
        public virtual void InitializeBaseItem(BaseItemViewModel viewModel)
        {
            this.BaseItemViewModelManager.Add(viewModel);
        }
    
        /// <summary>
        /// Dispose the view-model.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            // Disposal runs the parent step before removing the item from the manager. The cast to
            // the non-generic interface supplies a Remove that takes a plain ViewModel.
            base.DisposingViewModel(viewModel);
            ((IViewModelManager)(this.BaseItemViewModelManager)).Remove(viewModel);
        }
    }
}
