/*
 * Declares the view for popups, paired with BasePopupUIViewModel through ViewModelType.
 * BasePopupUI exposes the bound model cast to that type. Initialization and binding pass straight
 * to BaseUIView, so its uiContainer and IsActive handling apply unchanged.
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
	/// Generated view base for a popup, on a BasePopupUIViewModel; it binds nothing of its own.
	/// </summary>
	public class BasePopupUIViewBase : BaseUIView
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
    
    public BasePopupUIViewModel BasePopupUI
    {
        get
        {
            // The direct cast throws InvalidCastException when the bound model is some other view
            // model type.
            return ((BasePopupUIViewModel)(this.ViewModelObject));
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
