/*
 * Ties an item view to BaseItemViewModel: ViewModelType names that type, and BaseItem casts the
 * bound view model object to it. Only a trigger-box getter is added; initialization and binding go
 * to BaseObjectView as they are.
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
    /// Utilize as a base class for the BaseItem class, or override OnInitialize/OnBind/etc.
    /// </summary>
	public class BaseItemViewBase : BaseObjectView {
        [SerializeField]
        private BaseItemTriggerBoxVC _BaseItemTriggerBoxVC;


        public override string DefaultIdentifier
        {
            get { return base.DefaultIdentifier; }
        }

        public override System.Type ViewModelType
        {
            get
            {
                return typeof (BaseItemViewModel);
            }
        }

        public BaseItemViewModel BaseItem
        {
            get
            {
                return ((BaseItemViewModel)(ViewModelObject));
            }
        }

        /// <summary >
        ///  Responsible for view component: BaseItem to viewModel binding
        /// </summary >
        public virtual BaseItemTriggerBoxVC BaseItemTriggerBoxVC
        {
            // Uses the serialized field first and falls back to EnsureComponent on this GameObject
            // only while that field is null, caching what it returns.
            get { return _BaseItemTriggerBoxVC ?? (_BaseItemTriggerBoxVC = ViewBindings.EnsureComponent<BaseItemTriggerBoxVC>(gameObject)); }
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
