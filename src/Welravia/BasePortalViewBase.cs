/*
 * Portal view over BasePortalViewModel. Initialization copies the portal type, unlock state and
 * level parameter into the view model once. Afterwards only IsUnlocked is bound, to the virtual
 * IsUnlockedChanged, while Type and LevelParameter are not watched here. The trigger box is
 * exposed through a getter that creates it on demand, and SetupNextLevel is sent with the view
 * model as Sender.
 */
using System;

using System.Linq.Expressions;
using UniRx;
using UnityEngine;
using UnityEngine.Serialization;
using uFrame.MVVM.Attributes;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;


namespace Welravia
{
    /// <summary>
    /// Utilize as a base class for the BasePortal class, or override OnInitialize/OnBind/etc.
    /// </summary>
	public class BasePortalViewBase : BaseObjectView {
        [SerializeField]
        private BasePortalTriggerBoxVC _BasePortalTriggerBoxVC;
        [HideInInspector]
        [UFGroup("View Model Properties")]
        [SerializeField]
        public PortalType _Type;
        [UFGroup("View Model Properties")]
        [HideInInspector]
        [SerializeField]
        public bool _IsUnlocked;
        [HideInInspector]
        [UFGroup("View Model Properties")]
        [SerializeField]
        public string _LevelParameter;
        /// <summary>
        /// FormerlySerializedAs keeps values saved under the listed name loading into this flag,
        /// which is passed to BindProperty with the IsUnlocked binding.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("_IsUnlockedonlyWhenChanged")]
        [UFGroup("IsUnlocked")]
        [HideInInspector]
        protected bool _IsUnlockedOnlyWhenChanged = false;
        /// <summary>
        /// When this is off, Bind adds no IsUnlocked binding and IsUnlockedChanged is not reached
        /// through it.
        /// </summary>
        [HideInInspector]
        [UFToggleGroup("IsUnlocked")]
        public bool _BindIsUnlocked = true;


        public override string DefaultIdentifier
        {
            get { return base.DefaultIdentifier; }
        }

        public override System.Type ViewModelType
        {
            get
            {
                return typeof (BasePortalViewModel);
            }
        }

        public BasePortalViewModel BasePortal
        {
            get
            {
                return ((BasePortalViewModel)(ViewModelObject));
            }
        }

        /// <summary >
        ///  Responsible for view component: BasePortal to viewModel binding
        /// </summary >
        public virtual BasePortalTriggerBoxVC BasePortalTriggerBoxVC
        {
            // Prefers the inspector-assigned component and otherwise uses EnsureComponent on this
            // GameObject, caching the result.
            get { return _BasePortalTriggerBoxVC ?? (_BasePortalTriggerBoxVC = ViewBindings.EnsureComponent<BasePortalTriggerBoxVC>(gameObject)); }
        }

        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            // The cast requires model to be a BasePortalViewModel, which matches ViewModelType.
            var viewModel = (BasePortalViewModel)model; 
			viewModel.Type = _Type;
			viewModel.IsUnlocked = _IsUnlocked;
			viewModel.LevelParameter = _LevelParameter;
    
        }
        public override void Bind ()
        {
             base.Bind ();
             if (_BindIsUnlocked)
                 ViewBindings.BindProperty(this, BasePortal.IsUnlockedProperty,IsUnlockedChanged,_IsUnlockedOnlyWhenChanged);
             				
        }
        public virtual void IsUnlockedChanged (bool arg1) {

		}
        public virtual void ExecuteSetupNextLevel ()
        {
           	// The parameterless overload builds a new command; the other reuses the caller's
           	// command and overwrites its Sender.
           	BasePortal.SetupNextLevel.OnNext(new SetupNextLevelCommand{Sender = BasePortal,});
        }

        public virtual void ExecuteSetupNextLevel (SetupNextLevelCommand command)
        {
           	command.Sender = BasePortal;
        	BasePortal.SetupNextLevel.OnNext(command);
        }

	}


}
