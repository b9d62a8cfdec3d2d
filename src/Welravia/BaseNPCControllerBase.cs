/*
 * Registers NPC view models on top of the character controller it derives from, so an NPC also
 * receives character setup. Each NPC is kept in its own manager, injected as BaseNPC. Initialize
 * and DisposingViewModel call the parent chain first and then add or remove the NPC. As a result,
 * the NPC is also placed in, and removed from, the character manager.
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

    public class BaseNPCControllerBase : BaseCharacterController
    {
        
        private IViewModelManager<BaseNPCViewModel> _BaseNPCViewModelManager;
    
        public BaseNPCControllerBase()
        {
        }
    
        [Inject("BaseNPC")]
        public IViewModelManager<BaseNPCViewModel> BaseNPCViewModelManager
        {
            get
            {
                return _BaseNPCViewModelManager;
            }
            set
            {
                _BaseNPCViewModelManager = value;
            }
        }
        
        public IEnumerable<BaseNPCViewModel> BaseNPCViewModels
        {
            get
            {
                return this.BaseNPCViewModelManager.ViewModels;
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
            // When this runs, the character base has already cast the view model to
            // BaseCharacterViewModel and registered it there. An NPC view model must therefore
            // satisfy both casts.
            this.InitializeBaseNPC(((BaseNPCViewModel)(viewModel)));
        }
    
        /// <summary>
        /// Create a  view-model.
        /// </summary>
        public virtual BaseNPCViewModel CreateBaseNPC()
        {
            return ((BaseNPCViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
    
        /// <summary>
        /// Overriding CreateEmpty again makes this controller build NPC instances rather than plain
        /// characters.
        /// </summary>
        public override ViewModel CreateEmpty()
        {
            return new BaseNPCViewModel(this.EventAggregator);
        }
    
        public virtual void InitializeBaseNPC(BaseNPCViewModel viewModel)
        {
            this.BaseNPCViewModelManager.Add(viewModel);
        }
    
        /// <summary>
        /// Dispose the view-model.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            ((IViewModelManager)(this.BaseNPCViewModelManager)).Remove(viewModel);
        }
    }
}
