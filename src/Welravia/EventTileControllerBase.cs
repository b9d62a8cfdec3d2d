/*
 * Controller base for EventTileViewModel. It builds empty view models and gives each new one a
 * GUID identifier. An injected view-model manager stays in step with their lifetime: Initialize
 * adds each view model to it and DisposingViewModel removes it. The manager must be injected
 * before any of these run.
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

    public class EventTileControllerBase : BaseEventTileController
    {
        private IViewModelManager<EventTileViewModel> _EventTileViewModelManager;

        /// <summary>
        /// Resolved from the container under the name "EventTile"; the property is the only way the
        /// private field gets set.
        /// </summary>
        [Inject("EventTile")]
        public IViewModelManager<EventTileViewModel> EventTileViewModelManager
        {
            get
            {
                return _EventTileViewModelManager;
            }
            set
            {
                _EventTileViewModelManager = value;
            }
        }

        /// <summary>
        /// Reads straight through to the manager, so reading it before injection has set the
        /// manager throws a NullReferenceException.
        /// </summary>
        public IEnumerable<EventTileViewModel> EventTileViewModels
        {
            get
            {
                return EventTileViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // Runs after base.Initialize; the cast throws InvalidCastException if a view model of
            // another type reaches this controller.
            this.InitializeEventTile(((EventTileViewModel)(viewModel)));
        }

        public virtual EventTileViewModel CreateEventTile()
        {
            // A fresh GUID string per call keeps every created tile's identifier distinct.
            return ((EventTileViewModel)(this.Create(Guid.NewGuid().ToString())));
        }

        public override ViewModel CreateEmpty()
        {
            return new EventTileViewModel(EventAggregator);
        }

        public virtual void InitializeEventTile(EventTileViewModel viewModel)
        {
            this.EventTileViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removal follows the base disposal step, mirroring the add done in
            // InitializeEventTile.
            this.EventTileViewModelManager.Remove(viewModel);
        }
    }
}
