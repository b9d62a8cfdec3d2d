/*
 * Gives an NPC its own view model type, BaseNPCViewModel, on top of BaseCharacterView, so an NPC
 * also gets the character body, movement and pooling code. On initialization, the TextMeshProUGUI
 * reference set in the inspector is handed to the view model. Two trigger-box components are
 * exposed through getters that create them on demand. Bind adds nothing beyond the base bindings.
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
    /// Utilize as a base class for the BaseNPC class, or override OnInitialize/OnBind/etc.
    /// </summary>
	public class BaseNPCViewBase : BaseCharacterView {
        [SerializeField]
        private BaseNPCAutoGossipTriggerBoxVC _BaseNPCAutoGossipTriggerBoxVC;
        [SerializeField]
        private BaseNPCTriggerBoxVC _BaseNPCTriggerBoxVC;
        [HideInInspector]
        [UFGroup("View Model Properties")]
        [SerializeField]
        public TMPro.TextMeshProUGUI _TextName;


        public override string DefaultIdentifier
        {
            get { return base.DefaultIdentifier; }
        }

        public override System.Type ViewModelType
        {
            get
            {
                return typeof (BaseNPCViewModel);
            }
        }

        public BaseNPCViewModel BaseNPC
        {
            get
            {
                return ((BaseNPCViewModel)(ViewModelObject));
            }
        }

        /// <summary >
        ///  Responsible for view component: BaseNPC to viewModel binding
        /// </summary >
        public virtual BaseNPCAutoGossipTriggerBoxVC BaseNPCAutoGossipTriggerBoxVC
        {
            // Each getter reads its serialized field first and falls back to EnsureComponent on
            // this GameObject only when that field is null, then caches the result.
            get { return _BaseNPCAutoGossipTriggerBoxVC ?? (_BaseNPCAutoGossipTriggerBoxVC = ViewBindings.EnsureComponent<BaseNPCAutoGossipTriggerBoxVC>(gameObject)); }
        }

        /// <summary >
        ///  Responsible for view component: BaseNPC to viewModel binding
        /// </summary >
        public virtual BaseNPCTriggerBoxVC BaseNPCTriggerBoxVC
        {
            get { return _BaseNPCTriggerBoxVC ?? (_BaseNPCTriggerBoxVC = ViewBindings.EnsureComponent<BaseNPCTriggerBoxVC>(gameObject)); }
        }

        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            // The cast requires model to be a BaseNPCViewModel, which matches ViewModelType.
            var viewModel = (BaseNPCViewModel)model; 
			// The component reference itself is passed, so the view model and this view point at
			// the same text object.
			viewModel.TextName = _TextName;
    
        }
        public override void Bind ()
        {
            base.Bind ();
        }
	}


}
