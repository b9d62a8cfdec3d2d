/*
 * Base view for a letter cursor. It carries one inspector-serialized flag into its
 * LetterCursorViewModel and adds no bindings beyond the base Bind.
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

	public class LetterCursorViewBase : uFrame.MVVM.Views.ViewBase
{
    [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    public bool _IsUframeBindingFinished;
    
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
            return typeof(LetterCursorViewModel);
        }
    }
    
    public LetterCursorViewModel LetterCursor
    {
        get
        {
            return ((LetterCursorViewModel)(this.ViewModelObject));
        }
    }
    
    protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
    {
        base.InitializeViewModel(model);
        // Throws InvalidCastException if the model is not a LetterCursorViewModel. Only
        // IsUframeBindingFinished is copied; its spelling differs from the IsUFrameBindingFinished
        // used by the keyword bar and map piece views.
        LetterCursorViewModel concreteModel = ((LetterCursorViewModel)(model));
        concreteModel.IsUframeBindingFinished = this._IsUframeBindingFinished;
    }
    
    public override void Bind()
    {
        base.Bind();
    }
}
}
