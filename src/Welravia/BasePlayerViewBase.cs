/*
 * Player view over BasePlayerViewModel, built on BaseCharacterView, so the player shares the
 * character body, movement and pooling code. Initialization copies the character type and the two
 * control-blocking flags into the view model. Only CharacterType is bound afterwards, to the
 * virtual CharacterTypeChanged, so later changes to BlockControl or ForceBlockControl reach no
 * handler in this class. Trigger, touch and gossip components are exposed through getters that
 * create them on demand. The SetPlayerCharacterType and SetObjectStatusWithEffect commands are
 * sent through the Execute methods.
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
    /// Utilize as a base class for the BasePlayer class, or override OnInitialize/OnBind/etc.
    /// </summary>
	public class BasePlayerViewBase : BaseCharacterView {
        [SerializeField]
        private BasePlayerTriggerBoxVC _BasePlayerTriggerBoxVC;
        [SerializeField]
        private BasePlayerTouchControllerVC _BasePlayerTouchControllerVC;
        [SerializeField]
        private BasePlayerGossipVC _BasePlayerGossipVC;
        [SerializeField]
        [HideInInspector]
        [UFGroup("View Model Properties")]
        public FellowName _CharacterType;
        [SerializeField]
        [UFGroup("View Model Properties")]
        [HideInInspector]
        public bool _BlockControl;
        [HideInInspector]
        [UFGroup("View Model Properties")]
        [SerializeField]
        public bool _ForceBlockControl;
        /// <summary>
        /// FormerlySerializedAs keeps values saved under the listed name loading into this flag,
        /// which Bind passes to BindProperty with the CharacterType binding.
        /// </summary>
        [SerializeField]
        [UFGroup("CharacterType")]
        [FormerlySerializedAs("_CharacterTypeonlyWhenChanged")]
        [HideInInspector]
        protected bool _CharacterTypeOnlyWhenChanged = false;
        /// <summary>
        /// With this off, Bind skips the CharacterType binding and CharacterTypeChanged is never
        /// called through it.
        /// </summary>
        [HideInInspector]
        [UFToggleGroup("CharacterType")]
        public bool _BindCharacterType = true;


        public override string DefaultIdentifier
        {
            get { return base.DefaultIdentifier; }
        }

        public override System.Type ViewModelType
        {
            get
            {
                return typeof (BasePlayerViewModel);
            }
        }

        public BasePlayerViewModel BasePlayer
        {
            get
            {
                return ((BasePlayerViewModel)(ViewModelObject));
            }
        }

        /// <summary >
        ///  Responsible for view component: BasePlayer to viewModel binding
        /// </summary >
        public virtual BasePlayerTriggerBoxVC BasePlayerTriggerBoxVC
        {
            // All three getters follow one rule: use the serialized field if it is set, otherwise
            // get the component from EnsureComponent on this GameObject and cache it.
            get { return _BasePlayerTriggerBoxVC ?? (_BasePlayerTriggerBoxVC = ViewBindings.EnsureComponent<BasePlayerTriggerBoxVC>(gameObject)); }
        }

        /// <summary >
        ///  Responsible for view component: BasePlayer to viewModel binding
        /// </summary >
        public virtual BasePlayerTouchControllerVC BasePlayerTouchControllerVC
        {
            get { return _BasePlayerTouchControllerVC ?? (_BasePlayerTouchControllerVC = ViewBindings.EnsureComponent<BasePlayerTouchControllerVC>(gameObject)); }
        }

        /// <summary >
        ///  Responsible for view component: BasePlayer to viewModel binding
        /// </summary >
        public virtual BasePlayerGossipVC BasePlayerGossipVC
        {
            get { return _BasePlayerGossipVC ?? (_BasePlayerGossipVC = ViewBindings.EnsureComponent<BasePlayerGossipVC>(gameObject)); }
        }

        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            // The cast requires model to be a BasePlayerViewModel, which matches ViewModelType;
            // the three values are copied a single time, at initialization.
            var viewModel = (BasePlayerViewModel)model; 
			viewModel.CharacterType = _CharacterType;
			viewModel.BlockControl = _BlockControl;
			viewModel.ForceBlockControl = _ForceBlockControl;
    
        }
        public override void Bind ()
        {
             base.Bind ();
             // Runs after base.Bind, so the object-status and name bindings from
             // BaseObjectViewBase are already in place.
             if (_BindCharacterType)
                 ViewBindings.BindProperty(this, BasePlayer.CharacterTypeProperty,CharacterTypeChanged,_CharacterTypeOnlyWhenChanged);
             				
        }
        public virtual void CharacterTypeChanged (FellowName arg1) {

		}
        public virtual void ExecuteSetPlayerCharacterType (SetPlayerCharacterTypeCommand command)
        {
           	// The caller's command is reused with its Sender replaced by the player view model
           	// before it is pushed into that view model's stream.
           	command.Sender = BasePlayer;
        	BasePlayer.SetPlayerCharacterType.OnNext(command);
        }

        public virtual void ExecuteSetObjectStatusWithEffect (SetObjectStatusWithEffectCommand command)
        {
           	command.Sender = BasePlayer;
        	BasePlayer.SetObjectStatusWithEffect.OnNext(command);
        }
        public virtual void ExecuteSetObjectStatusWithEffect (ObjectStatus arg)
        {
           	// Wraps the status in a new command, e.g. ExecuteSetObjectStatusWithEffect(status)
           	// sends Argument = status and Sender = BasePlayer.
           	BasePlayer.SetObjectStatusWithEffect.OnNext(new SetObjectStatusWithEffectCommand{Sender = BasePlayer,Argument = arg,});
        }

	}


}
