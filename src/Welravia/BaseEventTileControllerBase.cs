/*
 * Tracks event tile view models for this controller through an injected manager. Initialize adds
 * each resolved tile after the parent's initialization, and DisposingViewModel removes it after
 * the parent's disposal. New tiles are made by passing a fresh GUID string to the framework's
 * Create. CreateEmpty builds the bare instance with the controller's event aggregator.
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

    public class BaseEventTileControllerBase : BaseObjectController
    {
        
        private IViewModelManager<BaseEventTileViewModel> _BaseEventTileViewModelManager;
    
        public BaseEventTileControllerBase()
        {
        }
    
        /// <summary>
        /// Resolved by the container under the name BaseEventTile. The listing, adding and removing
        /// members all read it, so a null value would fail on first use.
        /// </summary>
        [Inject("BaseEventTile")]
        public IViewModelManager<BaseEventTileViewModel> BaseEventTileViewModelManager
        {
            get
            {
                return _BaseEventTileViewModelManager;
            }
            set
            {
                _BaseEventTileViewModelManager = value;
            }
        }
        
        public IEnumerable<BaseEventTileViewModel> BaseEventTileViewModels
        {
            get
            {
                return this.BaseEventTileViewModelManager.ViewModels;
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
            this.InitializeBaseEventTile(((BaseEventTileViewModel)(viewModel)));
        }
    
        /// <summary>
        /// Create a  view-model.
        /// </summary>
        public virtual BaseEventTileViewModel CreateBaseEventTile()
        {
            // Each call uses a new GUID, so created tiles get distinct identifiers. The explicit
            // cast throws if Create returns something other than a BaseEventTileViewModel.
            return ((BaseEventTileViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
    
        public override ViewModel CreateEmpty()
        {
            return new BaseEventTileViewModel(this.EventAggregator);
        }
    
        public virtual void InitializeBaseEventTile(BaseEventTileViewModel viewModel)
        {
            this.BaseEventTileViewModelManager.Add(viewModel);
        }
    
        /// <summary>
        /// Dispose the view-model.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            ((IViewModelManager)(this.BaseEventTileViewModelManager)).Remove(viewModel);
        }
    }
}
