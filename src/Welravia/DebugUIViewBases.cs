/*
 * Three view bases for the debug overlay's panels, each tying a view to its panel view model. The
 * dashboard and data panels both expect a BaseDebugUIViewModel, and the convenience panel expects
 * a BaseConvenienceDebugUIViewModel. Each keeps the base identifier and only forwards
 * InitializeViewModel and Bind to BaseUIView.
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
	/// Generated view base for the dashboard panel, a view of the BaseDebugUI element.
	/// </summary>
	public class DashBoardDebugUIViewBase : BaseUIView
{
    public override string DefaultIdentifier
    {
        get
        {
            return base.DefaultIdentifier;
        }
    }
    
    /// <summary>
    /// The dashboard and data views both name BaseDebugUIViewModel here, so one view model class
    /// serves both panels and only its Identifier tells them apart.
    /// </summary>
    public override System.Type ViewModelType
    {
        get
        {
            return typeof(BaseDebugUIViewModel);
        }
    }
    
    /// <summary>
    /// Typed shortcut over ViewModelObject; the cast throws InvalidCastException if a view model of
    /// an unrelated type is bound.
    /// </summary>
    public BaseDebugUIViewModel BaseDebugUI
    {
        get
        {
            return ((BaseDebugUIViewModel)(this.ViewModelObject));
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
}

	/// <summary>
	/// Generated view base for the data panel, a view of the BaseDebugUI element.
	/// </summary>
	public class DataDebugUIViewBase : BaseUIView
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
            return typeof(BaseDebugUIViewModel);
        }
    }
    
    /// <summary>
    /// Same cast as in the dashboard view, over the same view model type.
    /// </summary>
    public BaseDebugUIViewModel BaseDebugUI
    {
        get
        {
            return ((BaseDebugUIViewModel)(this.ViewModelObject));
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
}

	/// <summary>
	/// Generated view base for the convenience panel.
	/// </summary>
	public class BaseConvenienceDebugUIViewBase : BaseUIView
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
            return typeof(BaseConvenienceDebugUIViewModel);
        }
    }
    
    /// <summary>
    /// Casts to BaseConvenienceDebugUIViewModel, so an instance of a less derived view model type
    /// cannot be bound through this property.
    /// </summary>
    public BaseConvenienceDebugUIViewModel BaseConvenienceDebugUI
    {
        get
        {
            return ((BaseConvenienceDebugUIViewModel)(this.ViewModelObject));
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
}
}
