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
	/// Generated view base for the crown counter; it names no view model of its own, so it uses the
	/// UI element's.
	/// </summary>
	public class CurrencyUIViewBase : BaseUIView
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
            return typeof(BaseUIViewModel);
        }
    }
    
    public BaseUIViewModel CurrencyUI
    {
        get
        {
            return ((BaseUIViewModel)(this.ViewModelObject));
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
