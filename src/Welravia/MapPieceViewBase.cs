/*
 * Base view for one map piece. InitializeViewModel copies five inspector-serialized values into a
 * MapPieceViewModel. Bind then wires IsUnlocked and IsPlayerHere changes, and executions of the
 * SelectMapPiece command, to empty virtual hooks that subclasses override. The two
 * ExecuteSelectMapPiece overloads both publish into the same SelectMapPiece signal, with the view
 * model as Sender.
 */
namespace Welravia
{
	using System;
	using UnityEngine;
	using uFrame.Attributes;
	using uFrame.MVVM;
	using uFrame.Kernel;
	using uFrame.MVVM.ViewModels;
	using uFrame.MVVM.Views;
    using uFrame.MVVM.Models;
	using UniRx;

	public class MapPieceViewBase : uFrame.MVVM.Views.ViewBase
{
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
    public bool _IsPlayerHere;
    
    /// <summary>
    /// _LevelGroup and _WorldGroup are only copied into the view model at initialization; no change
    /// callback is bound for either of them here.
    /// </summary>
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
    public LevelGroup _LevelGroup;
    
    [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    public WorldGroup _WorldGroup;
    
    [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    public bool _IsUFrameBindingFinished;
    
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
    public bool _IsUnlocked;
    
    /// <summary>
    /// Both OnlyWhenChanged flags are handed to BindProperty as its last argument.
    /// FormerlySerializedAs maps data saved under the older lowercase-o names onto them.
    /// </summary>
    [uFrame.MVVM.Attributes.UFGroup("IsUnlocked")]
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("_IsUnlockedonlyWhenChanged")]
    protected bool _IsUnlockedOnlyWhenChanged;
    
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("_IsPlayerHereonlyWhenChanged")]
    [uFrame.MVVM.Attributes.UFGroup("IsPlayerHere")]
    [UnityEngine.SerializeField()]
    [UnityEngine.HideInInspector()]
    protected bool _IsPlayerHereOnlyWhenChanged;
    
    [uFrame.MVVM.Attributes.UFToggleGroup("IsUnlocked")]
    [UnityEngine.HideInInspector()]
    public bool _BindIsUnlocked = true;
    
    [UnityEngine.HideInInspector()]
    [uFrame.MVVM.Attributes.UFToggleGroup("IsPlayerHere")]
    public bool _BindIsPlayerHere = true;
    
    /// <summary>
    /// Unlike the property toggles, this one has no OnlyWhenChanged partner, because
    /// BindCommandExecuted is called without such an argument.
    /// </summary>
    [UnityEngine.HideInInspector()]
    [uFrame.MVVM.Attributes.UFToggleGroup("SelectMapPiece")]
    public bool _BindSelectMapPiece = true;
    
    public override string DefaultIdentifier
    {
        get
        {
            return base.DefaultIdentifier;
        }
    }
    
    public override System.Type ViewModelType
    {
        get
        {
            return typeof(MapPieceViewModel);
        }
    }
    
    public MapPieceViewModel MapPiece
    {
        get
        {
            return ((MapPieceViewModel)(this.ViewModelObject));
        }
    }
    
    /// <summary>
    /// The explicit cast below throws InvalidCastException when model is not a MapPieceViewModel,
    /// before any value is copied.
    /// </summary>
    protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
    {
        base.InitializeViewModel(model);
        MapPieceViewModel concreteModel = ((MapPieceViewModel)(model));
        concreteModel.IsPlayerHere = this._IsPlayerHere;
        concreteModel.LevelGroup = this._LevelGroup;
        concreteModel.WorldGroup = this._WorldGroup;
        concreteModel.IsUFrameBindingFinished = this._IsUFrameBindingFinished;
        concreteModel.IsUnlocked = this._IsUnlocked;
    }
    
    public override void Bind()
    {
        base.Bind();
        // Each binding is added only while its _Bind flag is true. The three checks are
        // independent, so turning one off leaves the others active.
        if ((this._BindIsUnlocked == true))
        {
            uFrame.MVVM.Bindings.ViewBindings.BindProperty<bool>(this, this.MapPiece.IsUnlockedProperty, IsUnlockedChanged, _IsUnlockedOnlyWhenChanged);
        }
        if ((this._BindIsPlayerHere == true))
        {
            uFrame.MVVM.Bindings.ViewBindings.BindProperty<bool>(this, this.MapPiece.IsPlayerHereProperty, IsPlayerHereChanged, _IsPlayerHereOnlyWhenChanged);
        }
        if ((this._BindSelectMapPiece == true))
        {
            // Binds to the SelectMapPiece signal itself rather than to a property, and the handler
            // receives the SelectMapPieceCommand instance.
            uFrame.MVVM.Bindings.ViewBindings.BindCommandExecuted<SelectMapPieceCommand>(this, this.MapPiece.SelectMapPiece, SelectMapPieceExecuted);
        }
    }
    
    public virtual void IsUnlockedChanged(bool arg1)
    {
    }
    
    public virtual void IsPlayerHereChanged(bool arg1)
    {
    }
    
    public virtual void SelectMapPieceExecuted(SelectMapPieceCommand command)
    {
    }
    
    /// <summary>
    /// This will execute the "SelectMapPiece" command on this view's ViewModel.  You can bind an event to this command to occur when the "SelectMapPiece" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteSelectMapPiece()
    {
        // Builds a fresh command with Sender set to this view's model and publishes it through
        // OnNext on the SelectMapPiece signal.
        uFrame.MVVM.ViewModels.Signal<SelectMapPieceCommand> t = this.MapPiece.SelectMapPiece;
        SelectMapPieceCommand command = new SelectMapPieceCommand();
        command.Sender = this.MapPiece;
        t.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "SelectMapPiece" command on this view's ViewModel.  You can bind an event to this command to occur when the "SelectMapPiece" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteSelectMapPiece(SelectMapPieceCommand command)
    {
        // Overwrites any Sender the caller set, so commands published here always name this view's
        // MapPiece model. A null command throws NullReferenceException at this line.
        command.Sender = this.MapPiece;
        this.MapPiece.SelectMapPiece.OnNext(command);
    }
}
}
