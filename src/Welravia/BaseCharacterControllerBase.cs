/*
 * Keeps the registry of character view models for this controller. A view model resolved by the
 * framework passes through Initialize and is added to the injected manager, and it is removed
 * again when disposed. New characters come from the framework's Create with a fresh GUID string as
 * identifier. CreateEmpty supplies the concrete instance, built with the controller's event
 * aggregator.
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

    public class BaseCharacterControllerBase : BaseObjectController
    {
        
        private IViewModelManager<BaseCharacterViewModel> _BaseCharacterViewModelManager;
    
        public BaseCharacterControllerBase()
        {
        }
    
        /// <summary>
        /// Injected under the name BaseCharacter. Every member that lists, adds or removes view
        /// models goes through it, so it must be set before Initialize runs.
        /// </summary>
        [Inject("BaseCharacter")]
        public IViewModelManager<BaseCharacterViewModel> BaseCharacterViewModelManager
        {
            get
            {
                return _BaseCharacterViewModelManager;
            }
            set
            {
                _BaseCharacterViewModelManager = value;
            }
        }
        
        public IEnumerable<BaseCharacterViewModel> BaseCharacterViewModels
        {
            get
            {
                return this.BaseCharacterViewModelManager.ViewModels;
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
            // The base call runs first, so the parent controller handles the view model before it
            // is added here. The explicit cast throws if the view model is not a
            // BaseCharacterViewModel.
            this.InitializeBaseCharacter(((BaseCharacterViewModel)(viewModel)));
        }
    
        /// <summary>
        /// Create a  view-model.
        /// </summary>
        public virtual BaseCharacterViewModel CreateBaseCharacter()
        {
            return ((BaseCharacterViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
    
        public override ViewModel CreateEmpty()
        {
            return new BaseCharacterViewModel(this.EventAggregator);
        }
    
        public virtual void InitializeBaseCharacter(BaseCharacterViewModel viewModel)
        {
            this.BaseCharacterViewModelManager.Add(viewModel);
        }
    
        /// <summary>
        /// Dispose the view-model.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            ((IViewModelManager)(this.BaseCharacterViewModelManager)).Remove(viewModel);
        }
    }
}
