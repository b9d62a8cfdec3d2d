/*
 * Controller base for ItemViewModel. It creates empty view models and gives each new one a GUID
 * identifier. An injected manager tracks every live view model: Initialize adds each one to it and
 * DisposingViewModel removes it. The manager must be injected before these methods or
 * ItemViewModels are used.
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

    public class ItemControllerBase : BaseItemController
    {
        private IViewModelManager<ItemViewModel> _ItemViewModelManager;

        /// <summary>
        /// Resolved from the container under the name "Item"; the property is the only way the
        /// private field gets set.
        /// </summary>
        [Inject("Item")]
        public IViewModelManager<ItemViewModel> ItemViewModelManager
        {
            get
            {
                return _ItemViewModelManager;
            }
            set
            {
                _ItemViewModelManager = value;
            }
        }

        /// <summary>
        /// Reads through to the manager, so it throws a NullReferenceException while the manager is
        /// still null.
        /// </summary>
        public IEnumerable<ItemViewModel> ItemViewModels
        {
            get
            {
                return ItemViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // The cast throws InvalidCastException if a view model of another type is passed in.
            this.InitializeItem(((ItemViewModel)(viewModel)));
        }

        public virtual ItemViewModel CreateItem()
        {
            // A new GUID string per call gives each created item a distinct identifier.
            return ((ItemViewModel)(this.Create(Guid.NewGuid().ToString())));
        }

        public override ViewModel CreateEmpty()
        {
            return new ItemViewModel(EventAggregator);
        }

        public virtual void InitializeItem(ItemViewModel viewModel)
        {
            this.ItemViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removal comes after the base disposal step, undoing the add in InitializeItem.
            this.ItemViewModelManager.Remove(viewModel);
        }
    }
}
