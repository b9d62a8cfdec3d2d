/*
 * Ties an event-tile view to BaseEventTileViewModel: ViewModelType names that type, and
 * BaseEventTile casts the bound view model object to it. Beyond that it adds one component getter
 * that creates its component on demand, and it passes initialization and binding to BaseObjectView
 * unchanged.
 */
using System;

using System.Linq.Expressions;
using UniRx;
using UnityEngine;
using uFrame.MVVM.Attributes;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;


namespace Welravia
{
    /// <summary>
    /// Utilize as a base class for the BaseEventTile class, or override OnInitialize/OnBind/etc.
    /// </summary>
	public class BaseEventTileViewBase : BaseObjectView {
        [SerializeField]
        private BaseEventTileTriggerBoxVC _BaseEventTileTriggerBoxVC;


        public override string DefaultIdentifier
        {
            get { return base.DefaultIdentifier; }
        }

        public override System.Type ViewModelType
        {
            get
            {
                return typeof (BaseEventTileViewModel);
            }
        }

        public BaseEventTileViewModel BaseEventTile
        {
            get
            {
                return ((BaseEventTileViewModel)(ViewModelObject));
            }
        }

        /// <summary >
        ///  Responsible for view component: BaseEventTile to viewModel binding
        /// </summary >
        public virtual BaseEventTileTriggerBoxVC BaseEventTileTriggerBoxVC
        {
            // Returns the component assigned in the inspector if there is one. Otherwise
            // ViewBindings.EnsureComponent supplies one on this GameObject, and the result is
            // stored in the field so later reads skip that call.
            get { return _BaseEventTileTriggerBoxVC ?? (_BaseEventTileTriggerBoxVC = ViewBindings.EnsureComponent<BaseEventTileTriggerBoxVC>(gameObject)); }
        }

        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
        }
        public override void Bind ()
        {
            base.Bind ();
        }
	}


}
