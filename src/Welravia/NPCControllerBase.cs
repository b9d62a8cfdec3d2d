/*
 * Controller base for NPCViewModel. It creates empty view models and gives each new one a GUID
 * identifier. It keeps an injected manager in sync by adding each view model on Initialize and
 * removing it on DisposingViewModel. The manager must be injected before these methods or
 * NPCViewModels are used.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.Data;
    using uFrame.Collections;
    using uFrame.MVVM.ViewModels;
    using uFrame.IOC;
    using UniRx;
    using uFrame.Injectors;

    public class NPCControllerBase : BaseNPCController
    {
        private IViewModelManager<NPCViewModel> _NPCViewModelManager;

        /// <summary>
        /// Resolved from the container under the name "NPC"; the property is the only way the
        /// private field gets set.
        /// </summary>
        [Inject("NPC")]
        public IViewModelManager<NPCViewModel> NPCViewModelManager
        {
            get
            {
                return _NPCViewModelManager;
            }
            set
            {
                _NPCViewModelManager = value;
            }
        }

        /// <summary>
        /// Reads through to the manager and so throws a NullReferenceException before injection.
        /// </summary>
        public IEnumerable<NPCViewModel> NPCViewModels
        {
            get
            {
                return NPCViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The cast throws InvalidCastException if a non-NPC view model is passed in.
            this.InitializeNPC(((NPCViewModel)(viewModel)));
        }

        public virtual NPCViewModel CreateNPC()
        {
            // A fresh GUID string per call keeps NPC identifiers distinct.
            return ((NPCViewModel)(this.Create(Guid.NewGuid().ToString())));
        }

        public override ViewModel CreateEmpty()
        {
            return new NPCViewModel(EventAggregator);
        }

        public virtual void InitializeNPC(NPCViewModel viewModel)
        {
            this.NPCViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removal follows base disposal, undoing the add in InitializeNPC.
            this.NPCViewModelManager.Remove(viewModel);
        }
    }
}
