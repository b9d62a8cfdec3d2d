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

	/// <summary>
	/// Base popup view for the map. It keeps one child view for each entry in MapPieceCollection.
	/// </summary>
	public class MapUIViewBase : BasePopupUIView
{
    [UnityEngine.SerializeField()]
    [uFrame.MVVM.Attributes.UFGroup("MapPieceCollection")]
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("_MapPieceCollectionparent")]
    [UnityEngine.HideInInspector()]
    protected UnityEngine.Transform _MapPieceCollectionParent;
    
    [UnityEngine.SerializeField()]
    [uFrame.MVVM.Attributes.UFGroup("MapPieceCollection")]
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("_MapPieceCollectionviewFirst")]
    [UnityEngine.HideInInspector()]
    protected bool _MapPieceCollectionViewFirst;
    
    [uFrame.MVVM.Attributes.UFToggleGroup("MapPieceCollection")]
    [UnityEngine.HideInInspector()]
    public bool _BindMapPieceCollection = true;
    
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
            return typeof(MapUIViewModel);
        }
    }
    
    public MapUIViewModel MapUI
    {
        get
        {
            return ((MapUIViewModel)(this.ViewModelObject));
        }
    }
    
    protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
    {
        // No inspector values are copied; the pieces come from the collection binding alone.
        base.InitializeViewModel(model);
    }
    
    public override void Bind()
    {
        base.Bind();
        if ((this._BindMapPieceCollection == true))
        {
            // The parent transform decides where child views are placed. The view-first flag
            // controls which comes first when binding, the existing child views or the view models
            // in the collection.
            uFrame.MVVM.Bindings.ViewBindings.BindToViewCollection(this, this.MapUI.MapPieceCollection, MapPieceCollectionCreateView, MapPieceCollectionAdded, MapPieceCollectionRemoved, _MapPieceCollectionParent, _MapPieceCollectionViewFirst);
        }
    }
    
    public virtual uFrame.MVVM.Views.ViewBase MapPieceCollectionCreateView(uFrame.MVVM.ViewModels.ViewModel viewModel)
    {
        // Override this to make piece views in a custom way; the default builds a view for the
        // given view model.
        return this.InstantiateView(viewModel);
    }
    
    public virtual void MapPieceCollectionAdded(uFrame.MVVM.Views.ViewBase view)
    {
    }
    
    public virtual void MapPieceCollectionRemoved(uFrame.MVVM.Views.ViewBase view)
    {
    }
    
    /// <summary>
    /// This will execute the "SetupMapPiece" command on this view's ViewModel.  You can bind an event to this command to occur when the "SetupMapPiece" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteSetupMapPiece()
    {
        uFrame.MVVM.ViewModels.Signal<SetupMapPieceCommand> t = this.MapUI.SetupMapPiece;
        SetupMapPieceCommand command = new SetupMapPieceCommand();
        command.Sender = this.MapUI;
        t.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "SetupMapPiece" command on this view's ViewModel.  You can bind an event to this command to occur when the "SetupMapPiece" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteSetupMapPiece(SetupMapPieceCommand command)
    {
        command.Sender = this.MapUI;
        this.MapUI.SetupMapPiece.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "CheckAndUnlockLevelGroup" command on this view's ViewModel.  You can bind an event to this command to occur when the "CheckAndUnlockLevelGroup" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteCheckAndUnlockLevelGroup(CheckAndUnlockLevelGroupCommand command)
    {
        command.Sender = this.MapUI;
        this.MapUI.CheckAndUnlockLevelGroup.OnNext(command);
    }
    
    /// <summary>
    /// Sends the bool as the command's Argument; other overloads leave the command as it was given.
    /// </summary>
    public virtual void ExecuteCheckAndUnlockLevelGroup(bool arg)
    {
        uFrame.MVVM.ViewModels.Signal<CheckAndUnlockLevelGroupCommand> t = this.MapUI.CheckAndUnlockLevelGroup;
        CheckAndUnlockLevelGroupCommand command = new CheckAndUnlockLevelGroupCommand();
        command.Sender = this.MapUI;
        command.Argument = arg;
        t.OnNext(command);
    }
}
}
