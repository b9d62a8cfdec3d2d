/*
 * Base view for objects bound to BaseObjectViewModel. InitializeViewModel copies five inspector
 * values into the view model once. Bind then, depending on each toggle, wires ObjectStatus and
 * Name changes to the virtual ObjectStatusChanged and NameChanged handlers, and the SetupObject
 * command to SetupObjectExecuted. The Execute methods work in the other direction: each sets the
 * view model as Sender and pushes a command into that view model's stream with OnNext. Derived
 * views override the empty handlers to react to changes and call Execute to act.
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
    /// Utilize as a base class for the BaseObject class, or override OnInitialize/OnBind/etc.
    /// </summary>
	public class BaseObjectViewBase : ViewBase{
        [SerializeField]
        private TriggerIconNewVC _TriggerIconNewVC;
        /// <summary >
        /// 객체 이름
        /// </summary >
        [UFGroup("View Model Properties")]
        [HideInInspector]
        [SerializeField]
        public string _Name;
        /// <summary >
        /// [Name](Title) - [Description] 
        /// GDE -> Keyword : (Name) - (Name)_Desc / ;<br>
        /// </summary >
        [UFGroup("View Model Properties")]
        [HideInInspector]
        [SerializeField]
        public string _LocalizedName;
        /// <summary >
        /// 모든 바인딩이 끝났는지 확인
        /// </summary >
        [UFGroup("View Model Properties")]
        [HideInInspector]
        [SerializeField]
        public bool _IsUFrameBindingFinished;
        [HideInInspector]
        [UFGroup("View Model Properties")]
        [SerializeField]
        public ObjectStatus _ObjectStatus;
        /// <summary >
        /// 실제 객체가 존재하는지에 대한 속성
        /// </summary >
        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public ObjectType _ObjectType;
        /// <summary>
        /// FormerlySerializedAs lets values saved under the listed name still load into this field.
        /// The flag is passed to BindProperty with the ObjectStatus binding.
        /// </summary>
        [SerializeField]
        [UFGroup("ObjectStatus")]
        [FormerlySerializedAs("_ObjectStatusonlyWhenChanged")]
        [HideInInspector]
        protected bool _ObjectStatusOnlyWhenChanged = false;
        [SerializeField]
        [UFGroup("Name")]
        [HideInInspector]
        [FormerlySerializedAs("_NameonlyWhenChanged")]
        protected bool _NameOnlyWhenChanged = false;
        /// <summary>
        /// Bind checks these toggles; with one turned off, that property or command has no handler
        /// on this view. For example, with _BindSetupObject false, SetupObjectExecuted is never
        /// called through this binding.
        /// </summary>
        [HideInInspector]
        [UFToggleGroup("ObjectStatus")]
        public bool _BindObjectStatus = true;
        [HideInInspector]
        [UFToggleGroup("Name")]
        public bool _BindName = true;
        [HideInInspector]
        [UFToggleGroup("SetupObject")]
        public bool _BindSetupObject = true;


        public override string DefaultIdentifier
        {
            get { return base.DefaultIdentifier; }
        }

        public override System.Type ViewModelType
        {
            get
            {
                return typeof (BaseObjectViewModel);
            }
        }

        public BaseObjectViewModel BaseObject
        {
            get
            {
                return ((BaseObjectViewModel)(ViewModelObject));
            }
        }

        /// <summary >
        ///  Responsible for view component: BaseObject to viewModel binding
        /// </summary >
        public virtual TriggerIconNewVC TriggerIconNewVC
        {
            // Returns the inspector-assigned component when set; otherwise it asks EnsureComponent
            // for one on this GameObject and keeps it in the field.
            get { return _TriggerIconNewVC ?? (_TriggerIconNewVC = ViewBindings.EnsureComponent<TriggerIconNewVC>(gameObject)); }
        }
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            // The cast requires model to be a BaseObjectViewModel, which matches ViewModelType.
            // The values are copied once, so later changes to these fields do not reach the view
            // model through this method.
            var viewModel = (BaseObjectViewModel)model; 
			viewModel.Name = _Name;
			viewModel.LocalizedName = _LocalizedName;
			viewModel.IsUFrameBindingFinished = _IsUFrameBindingFinished;
			viewModel.ObjectStatus = _ObjectStatus;
			viewModel.ObjectType = _ObjectType;
    
        }
        public override void Bind ()
        {
             base.Bind ();
             // base.Bind runs first, and then each binding is added only if its toggle is on.
             if (_BindObjectStatus)
                 ViewBindings.BindProperty(this, BaseObject.ObjectStatusProperty,ObjectStatusChanged,_ObjectStatusOnlyWhenChanged);
             if (_BindName)
                 ViewBindings.BindProperty(this, BaseObject.NameProperty,NameChanged,_NameOnlyWhenChanged);
             if (_BindSetupObject)
                 ViewBindings.BindCommandExecuted(this, BaseObject.SetupObject, SetupObjectExecuted);
             				
        }
        /// <summary>
        /// Empty handlers that derived views override; BaseCharacterView overrides
        /// SetupObjectExecuted.
        /// </summary>
        public virtual void ObjectStatusChanged (ObjectStatus arg1) {

		}
        public virtual void NameChanged (string arg1) {

		}
        public virtual void SetupObjectExecuted (SetupObjectCommand command) {

		}
        public virtual void ExecuteRefresh ()
        {
           	// Builds a new RefreshCommand with the view model as Sender. The overload that takes a
           	// command reuses the caller's instance instead.
           	BaseObject.Refresh.OnNext(new RefreshCommand{Sender = BaseObject,});
        }

        public virtual void ExecuteSetObjectStatus (SetObjectStatusCommand command)
        {
           	// Sender is overwritten, so whatever the caller put there is replaced by the view
           	// model.
           	command.Sender = BaseObject;
        	BaseObject.SetObjectStatus.OnNext(command);
        }

        public virtual void ExecuteSetupObject (SetupObjectCommand command)
        {
           	command.Sender = BaseObject;
        	BaseObject.SetupObject.OnNext(command);
        }

        public virtual void ExecuteRefresh (RefreshCommand command)
        {
           	command.Sender = BaseObject;
        	BaseObject.Refresh.OnNext(command);
        }
        public virtual void ExecuteSetObjectStatus (ObjectStatus arg)
        {
           	// The argument overloads wrap the value in a new command. For example,
           	// ExecuteSetObjectStatus(status) sends a SetObjectStatusCommand with Argument = status
           	// and Sender = BaseObject.
           	BaseObject.SetObjectStatus.OnNext(new SetObjectStatusCommand{Sender = BaseObject,Argument = arg,});
        }

        public virtual void ExecuteSetupObject (GameObject arg)
        {
           	BaseObject.SetupObject.OnNext(new SetupObjectCommand{Sender = BaseObject,Argument = arg,});
        }

	}


}
