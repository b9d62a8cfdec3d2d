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
	/// Base HUD view on a GameHUDUIViewModel. It only sends ShowDirectly and binds nothing.
	/// </summary>
	public class PromotionHUDViewBase : BaseUIView
{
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
            // QuestLogUIViewBase uses the same view model type, so a ShowDirectly from either view
            // reaches the same signal on that model.
            return typeof(GameHUDUIViewModel);
        }
    }
    
    public GameHUDUIViewModel GameHUDUI
    {
        get
        {
            return ((GameHUDUIViewModel)(this.ViewModelObject));
        }
    }
    
    protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
    {
        base.InitializeViewModel(model);
    }
    
    public override void Bind()
    {
        base.Bind();
    }
    
    /// <summary>
    /// This will execute the "ShowDirectly" command on this view's ViewModel.  You can bind an event to this command to occur when the "ShowDirectly" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteShowDirectly()
    {
        uFrame.MVVM.ViewModels.Signal<ShowDirectlyCommand> t = this.GameHUDUI.ShowDirectly;
        ShowDirectlyCommand command = new ShowDirectlyCommand();
        command.Sender = this.GameHUDUI;
        t.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "ShowDirectly" command on this view's ViewModel.  You can bind an event to this command to occur when the "ShowDirectly" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteShowDirectly(ShowDirectlyCommand command)
    {
        command.Sender = this.GameHUDUI;
        this.GameHUDUI.ShowDirectly.OnNext(command);
    }
}
}
