/*
 * Connects a UI view to its BaseUIViewModel in both directions. Model changes reach the view
 * through the IsActive binding and the Show and Close executed hooks, which BaseUIView overrides.
 * Commands go back to the model through ExecuteShow and ExecuteClose, which stamp the model as
 * Sender. The controller's handlers read that Sender to decide which model to show or close.
 */
namespace Welravia
{
	using System;
	using UnityEngine;
	using uFrame.MVVM;
	using uFrame.Kernel;
	using uFrame.MVVM.ViewModels;
	using uFrame.MVVM.Views;
	using UniRx;

	/// <summary>
	/// Generated view base for a UI element: it seeds IsActive from the inspector, binds IsActive
	/// to IsActiveChanged and the Show and Close commands to their Executed hooks.
	/// </summary>
	public class BaseUIViewBase : uFrame.MVVM.Views.ViewBase
{
    [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    public bool _IsActive;
    
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    [uFrame.MVVM.Attributes.UFGroup("IsActive")]
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("_IsActiveonlyWhenChanged")]
    protected bool _IsActiveOnlyWhenChanged;
    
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
            return typeof(BaseUIViewModel);
        }
    }
    
    public BaseUIViewModel BaseUI
    {
        get
        {
            return ((BaseUIViewModel)(this.ViewModelObject));
        }
    }
    
    protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
    {
        base.InitializeViewModel(model);
        BaseUIViewModel concreteModel = ((BaseUIViewModel)(model));
        // Throws if the model is not a BaseUIViewModel; otherwise it overwrites whatever IsActive
        // the model held with the inspector value.
        concreteModel.IsActive = this._IsActive;
    }
    
    public override void Bind()
    {
        base.Bind();
        uFrame.MVVM.Bindings.ViewBindings.BindProperty<bool>(this, this.BaseUI.IsActiveProperty, IsActiveChanged, _IsActiveOnlyWhenChanged);
        uFrame.MVVM.Bindings.ViewBindings.BindCommandExecuted<ShowCommand>(this, this.BaseUI.Show, ShowExecuted);
        uFrame.MVVM.Bindings.ViewBindings.BindCommandExecuted<CloseCommand>(this, this.BaseUI.Close, CloseExecuted);
    }
    
    public virtual void IsActiveChanged(bool arg1)
    {
    }
    
    public virtual void ShowExecuted(ShowCommand command)
    {
    }
    
    public virtual void CloseExecuted(CloseCommand command)
    {
    }
    
    /// <summary>
    /// This will execute the "Show" command on this view's ViewModel.
    /// </summary>
    public virtual void ExecuteShow()
    {
        // The Sender must be the model, because BaseUIControllerBase.ShowHandler casts it back to
        // BaseUIViewModel; any other sender would reach Show as null.
        this.BaseUI.Show.OnNext(new ShowCommand() { Sender = this.BaseUI });
    }
    
    public virtual void ExecuteShow(ShowCommand command)
    {
        // Overwrites any Sender the caller set, for the same reason as the parameterless overload.
        command.Sender = this.BaseUI;
        this.BaseUI.Show.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "Close" command on this view's ViewModel.
    /// </summary>
    public virtual void ExecuteClose()
    {
        // Sets the model as Sender so that CloseHandler can cast it back, as with ExecuteShow.
        this.BaseUI.Close.OnNext(new CloseCommand() { Sender = this.BaseUI });
    }
    
    public virtual void ExecuteClose(CloseCommand command)
    {
        command.Sender = this.BaseUI;
        this.BaseUI.Close.OnNext(command);
    }
}
}
