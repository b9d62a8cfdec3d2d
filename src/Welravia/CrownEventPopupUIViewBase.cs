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
	/// Generated view base for the crown event popup; it names no view model of its own, so it uses
	/// the popup's.
	/// </summary>
	public class CrownEventPopupUIViewBase : BasePopupUIView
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
            return typeof(BasePopupUIViewModel);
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
