/*
 * Base view that connects the debug root UI to a DebugUIRootViewModel. Bind forwards clicks on
 * each of seven select buttons to the matching command subject on the view model. It also mirrors
 * the view model's Collections list into child views created under a chosen parent. Every binding
 * reads DebugUIRoot, so a view model must be attached first, and each binding can be switched off
 * with its _Bind flag. The Execute methods raise the same commands from code, always stamping the
 * view model as sender before pushing the command into its subject.
 */
using System;
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using UniRx;
using uFrame.ECS;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Commands;
using uFrame.MVVM.Events;
using uFrame.MVVM.Services;
using uFrame.MVVM.Views;
using UnityEngine.Serialization;
using uFrame.MVVM.ViewModels;
using uFrame.ECS.Models;
using System.Runtime.CompilerServices;
using uFrame.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;

namespace Welravia {
    public class DebugUIRootViewBase : ViewBase {
        /// <summary>
        /// Button references are serialized but hidden from the default inspector and grouped with
        /// the toggle of the same name. FormerlySerializedAs keeps values saved under the older
        /// lowercase "button" names, so existing scenes and prefabs still load them.
        /// </summary>
        [SerializeField]
        [UnityEngine.HideInInspector]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_SelectConveniencebutton")]
        [uFrame.MVVM.Attributes.UFGroup("SelectConvenience")]
        protected UnityEngine.UI.Button _SelectConvenienceButton;
        
        /// <summary>
        /// Parent transform under which the views created for the Collections list are placed.
        /// </summary>
        [SerializeField]
        [UnityEngine.HideInInspector]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_Collectionsparent")]
        [uFrame.MVVM.Attributes.UFGroup("Collections")]
        protected UnityEngine.Transform _CollectionsParent;
        
        [SerializeField]
        [UnityEngine.HideInInspector]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_CollectionsviewFirst")]
        [uFrame.MVVM.Attributes.UFGroup("Collections")]
        protected bool _CollectionsViewFirst;
        
        [SerializeField]
        [UnityEngine.HideInInspector]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_SelectSequenceConsolebutton")]
        [uFrame.MVVM.Attributes.UFGroup("SelectSequenceConsole")]
        protected UnityEngine.UI.Button _SelectSequenceConsoleButton;
        
        [SerializeField]
        [UnityEngine.HideInInspector]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_SelectDialoguebutton")]
        [uFrame.MVVM.Attributes.UFGroup("SelectDialogue")]
        protected UnityEngine.UI.Button _SelectDialogueButton;
        
        [SerializeField]
        [UnityEngine.HideInInspector]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_SelectDatabutton")]
        [uFrame.MVVM.Attributes.UFGroup("SelectData")]
        protected UnityEngine.UI.Button _SelectDataButton;
        
        [SerializeField]
        [UnityEngine.HideInInspector]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_SelectDashBoardbutton")]
        [uFrame.MVVM.Attributes.UFGroup("SelectDashBoard")]
        protected UnityEngine.UI.Button _SelectDashBoardButton;
        
        [SerializeField]
        [UnityEngine.HideInInspector]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_SelectLuaConsolebutton")]
        [uFrame.MVVM.Attributes.UFGroup("SelectLuaConsole")]
        protected UnityEngine.UI.Button _SelectLuaConsoleButton;
        
        [SerializeField]
        [UnityEngine.HideInInspector]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("_SelectLevelSelectionbutton")]
        [uFrame.MVVM.Attributes.UFGroup("SelectLevelSelection")]
        protected UnityEngine.UI.Button _SelectLevelSelectionButton;
        
        /// <summary>
        /// Each _Bind flag defaults to true and is checked in Bind; turning one off skips that
        /// binding entirely, leaving its button or collection unconnected.
        /// </summary>
        [UnityEngine.HideInInspector]
        [uFrame.MVVM.Attributes.UFToggleGroup("SelectConvenience")]
        public bool _BindSelectConvenience = true;
        
        [UnityEngine.HideInInspector]
        [uFrame.MVVM.Attributes.UFToggleGroup("Collections")]
        public bool _BindCollections = true;
        
        [UnityEngine.HideInInspector]
        [uFrame.MVVM.Attributes.UFToggleGroup("SelectSequenceConsole")]
        public bool _BindSelectSequenceConsole = true;
        
        [UnityEngine.HideInInspector]
        [uFrame.MVVM.Attributes.UFToggleGroup("SelectDialogue")]
        public bool _BindSelectDialogue = true;
        
        [UnityEngine.HideInInspector]
        [uFrame.MVVM.Attributes.UFToggleGroup("SelectData")]
        public bool _BindSelectData = true;
        
        [UnityEngine.HideInInspector]
        [uFrame.MVVM.Attributes.UFToggleGroup("SelectDashBoard")]
        public bool _BindSelectDashBoard = true;
        
        [UnityEngine.HideInInspector]
        [uFrame.MVVM.Attributes.UFToggleGroup("SelectLuaConsole")]
        public bool _BindSelectLuaConsole = true;
        
        [UnityEngine.HideInInspector]
        [uFrame.MVVM.Attributes.UFToggleGroup("SelectLevelSelection")]
        public bool _BindSelectLevelSelection = true;
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        /// <summary>
        /// Reports the view model type this view works with; DebugUIRoot casts to the same type.
        /// </summary>
        public override System.Type ViewModelType {
            get {
                return typeof(DebugUIRootViewModel);
            }
        }
        
        /// <summary>
        /// Typed access to the attached view model. The cast throws if a different view model type
        /// is attached and yields null when none is.
        /// </summary>
        public Welravia.DebugUIRootViewModel DebugUIRoot {
            get {
                return ((Welravia.DebugUIRootViewModel)(this.ViewModelObject));
            }
        }
        
        /// <summary>
        /// Only defers to the base; subclasses can override it to prepare the view model.
        /// </summary>
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
        }
        
        /// <summary>
        /// Base bindings run first, then each enabled binding in turn. A select button sends its
        /// command into the view model's subject of the same name. The collection binding creates
        /// one view per item through CollectionsCreateView, places it under _CollectionsParent, and
        /// reports additions and removals through the two hooks below.
        /// </summary>
        public override void Bind() {
            base.Bind();
            if ((this._BindSelectConvenience == true)) {
                uFrame.MVVM.Bindings.UGUIExtensions.BindButtonToCommand<Welravia.SelectConvenienceCommand>(this, this._SelectConvenienceButton, this.DebugUIRoot.SelectConvenience);
            }
            if ((this._BindCollections == true)) {
                uFrame.MVVM.Bindings.ViewBindings.BindToViewCollection<BaseDebugUIViewModel>(this, this.DebugUIRoot.Collections, new System.Func<uFrame.MVVM.ViewModels.ViewModel, uFrame.MVVM.Views.ViewBase>(this.CollectionsCreateView), new System.Action<uFrame.MVVM.Views.ViewBase>(this.CollectionsAdded), new System.Action<uFrame.MVVM.Views.ViewBase>(this.CollectionsRemoved), this._CollectionsParent, this._CollectionsViewFirst);
            }
            if ((this._BindSelectSequenceConsole == true)) {
                uFrame.MVVM.Bindings.UGUIExtensions.BindButtonToCommand<Welravia.SelectSequenceConsoleCommand>(this, this._SelectSequenceConsoleButton, this.DebugUIRoot.SelectSequenceConsole);
            }
            if ((this._BindSelectDialogue == true)) {
                uFrame.MVVM.Bindings.UGUIExtensions.BindButtonToCommand<Welravia.SelectDialogueCommand>(this, this._SelectDialogueButton, this.DebugUIRoot.SelectDialogue);
            }
            if ((this._BindSelectData == true)) {
                uFrame.MVVM.Bindings.UGUIExtensions.BindButtonToCommand<Welravia.SelectDataCommand>(this, this._SelectDataButton, this.DebugUIRoot.SelectData);
            }
            if ((this._BindSelectDashBoard == true)) {
                uFrame.MVVM.Bindings.UGUIExtensions.BindButtonToCommand<Welravia.SelectDashBoardCommand>(this, this._SelectDashBoardButton, this.DebugUIRoot.SelectDashBoard);
            }
            if ((this._BindSelectLuaConsole == true)) {
                uFrame.MVVM.Bindings.UGUIExtensions.BindButtonToCommand<Welravia.SelectLuaConsoleCommand>(this, this._SelectLuaConsoleButton, this.DebugUIRoot.SelectLuaConsole);
            }
            if ((this._BindSelectLevelSelection == true)) {
                uFrame.MVVM.Bindings.UGUIExtensions.BindButtonToCommand<Welravia.SelectLevelSelectionCommand>(this, this._SelectLevelSelectionButton, this.DebugUIRoot.SelectLevelSelection);
            }
        }
        
        /// <summary>
        /// Creates the child view for one collection item through InstantiateView; override it to
        /// set up items differently.
        /// </summary>
        public virtual uFrame.MVVM.Views.ViewBase CollectionsCreateView(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            return this.InstantiateView(viewModel);
        }
        
        /// <summary>
        /// Empty hooks called by the collection binding after a view is added or removed;
        /// subclasses override them to react.
        /// </summary>
        public virtual void CollectionsAdded(uFrame.MVVM.Views.ViewBase view) {
        }
        
        public virtual void CollectionsRemoved(uFrame.MVVM.Views.ViewBase view) {
        }
        
        #region Signal Commands
        
        /// <summary>
        /// Each parameterless Execute method builds a fresh command with the view model as sender
        /// and pushes it into the matching subject, the same subject the button binding feeds.
        /// </summary>
        public virtual void ExecuteSelectLuaConsole() {
            this.DebugUIRoot.SelectLuaConsole.OnNext(new Welravia.SelectLuaConsoleCommand() {
                    Sender = this.DebugUIRoot,
            });
        }
        
        public virtual void ExecuteSelectSequenceConsole() {
            this.DebugUIRoot.SelectSequenceConsole.OnNext(new Welravia.SelectSequenceConsoleCommand() {
                    Sender = this.DebugUIRoot,
            });
        }
        
        public virtual void ExecuteSelectConvenience() {
            this.DebugUIRoot.SelectConvenience.OnNext(new Welravia.SelectConvenienceCommand() {
                    Sender = this.DebugUIRoot,
            });
        }
        
        public virtual void ExecuteSelectDashBoard() {
            this.DebugUIRoot.SelectDashBoard.OnNext(new Welravia.SelectDashBoardCommand() {
                    Sender = this.DebugUIRoot,
            });
        }
        
        public virtual void ExecuteSelectData() {
            this.DebugUIRoot.SelectData.OnNext(new Welravia.SelectDataCommand() {
                    Sender = this.DebugUIRoot,
            });
        }
        
        public virtual void ExecuteSelectDialogue() {
            this.DebugUIRoot.SelectDialogue.OnNext(new Welravia.SelectDialogueCommand() {
                    Sender = this.DebugUIRoot,
            });
        }
        
        public virtual void ExecuteSelectLevelSelection() {
            this.DebugUIRoot.SelectLevelSelection.OnNext(new Welravia.SelectLevelSelectionCommand() {
                    Sender = this.DebugUIRoot,
            });
        }
        
        /// <summary>
        /// Overloads that take a command overwrite its Sender with this view model before pushing
        /// it. Any sender set by the caller is therefore replaced, while the command's other values
        /// pass through unchanged.
        /// </summary>
        public virtual void ExecuteSelectLuaConsole(Welravia.SelectLuaConsoleCommand command) {
            command.Sender = this.DebugUIRoot;
            this.DebugUIRoot.SelectLuaConsole.OnNext(command);
        }
        
        public virtual void ExecuteSelectSequenceConsole(Welravia.SelectSequenceConsoleCommand command) {
            command.Sender = this.DebugUIRoot;
            this.DebugUIRoot.SelectSequenceConsole.OnNext(command);
        }
        
        public virtual void ExecuteSelectConvenience(Welravia.SelectConvenienceCommand command) {
            command.Sender = this.DebugUIRoot;
            this.DebugUIRoot.SelectConvenience.OnNext(command);
        }
        
        public virtual void ExecuteSelectDashBoard(Welravia.SelectDashBoardCommand command) {
            command.Sender = this.DebugUIRoot;
            this.DebugUIRoot.SelectDashBoard.OnNext(command);
        }
        
        public virtual void ExecuteSelectData(Welravia.SelectDataCommand command) {
            command.Sender = this.DebugUIRoot;
            this.DebugUIRoot.SelectData.OnNext(command);
        }
        
        public virtual void ExecuteSelectDialogue(Welravia.SelectDialogueCommand command) {
            command.Sender = this.DebugUIRoot;
            this.DebugUIRoot.SelectDialogue.OnNext(command);
        }
        
        public virtual void ExecuteSelectLevelSelection(Welravia.SelectLevelSelectionCommand command) {
            command.Sender = this.DebugUIRoot;
            this.DebugUIRoot.SelectLevelSelection.OnNext(command);
        }
        #endregion
    }
}
