/*
 * Base view for a keyword bar. InitializeViewModel copies three inspector-serialized values into a
 * KeywordBarViewModel, and Bind then subscribes MinigameNumberChanged and CursiveLetterChanged to
 * the matching view-model properties. Both callbacks are empty virtual hooks for subclasses to
 * override, and each binding can be switched off through its own _Bind flag.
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

	public class KeywordBarViewBase : uFrame.MVVM.Views.ViewBase
{
    [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    public bool _IsUFrameBindingFinished;
    
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
    public UnityEngine.GameObject _CursiveLetter;
    
    [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    public int _MinigameNumber;
    
    /// <summary>
    /// Handed to BindProperty as its last argument for MinigameNumber. FormerlySerializedAs makes
    /// Unity load values saved under the older lowercase-o field name into this field.
    /// </summary>
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    [uFrame.MVVM.Attributes.UFGroup("MinigameNumber")]
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("_MinigameNumberonlyWhenChanged")]
    protected bool _MinigameNumberOnlyWhenChanged;
    
    [UnityEngine.SerializeField()]
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("_CursiveLetteronlyWhenChanged")]
    [UnityEngine.HideInInspector()]
    [uFrame.MVVM.Attributes.UFGroup("CursiveLetter")]
    protected bool _CursiveLetterOnlyWhenChanged;
    
    /// <summary>
    /// Public, so Unity serializes it even without SerializeField. When it is cleared, Bind skips
    /// the MinigameNumber subscription and MinigameNumberChanged is never wired up.
    /// </summary>
    [uFrame.MVVM.Attributes.UFToggleGroup("MinigameNumber")]
    [UnityEngine.HideInInspector()]
    public bool _BindMinigameNumber = true;
    
    [uFrame.MVVM.Attributes.UFToggleGroup("CursiveLetter")]
    [UnityEngine.HideInInspector()]
    public bool _BindCursiveLetter = true;
    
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
            return typeof(KeywordBarViewModel);
        }
    }
    
    /// <summary>
    /// Casts ViewModelObject on every access. A view model of another type throws
    /// InvalidCastException. A null one yields null, so the property reads in Bind then throw
    /// NullReferenceException.
    /// </summary>
    public KeywordBarViewModel KeywordBar
    {
        get
        {
            return ((KeywordBarViewModel)(this.ViewModelObject));
        }
    }
    
    protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
    {
        base.InitializeViewModel(model);
        // Throws InvalidCastException before anything is copied if model is not a
        // KeywordBarViewModel. The CursiveLetter GameObject is passed as a reference.
        KeywordBarViewModel concreteModel = ((KeywordBarViewModel)(model));
        concreteModel.IsUFrameBindingFinished = this._IsUFrameBindingFinished;
        concreteModel.CursiveLetter = this._CursiveLetter;
        concreteModel.MinigameNumber = this._MinigameNumber;
    }
    
    public override void Bind()
    {
        base.Bind();
        if ((this._BindMinigameNumber == true))
        {
            uFrame.MVVM.Bindings.ViewBindings.BindProperty<int>(this, this.KeywordBar.MinigameNumberProperty, MinigameNumberChanged, _MinigameNumberOnlyWhenChanged);
        }
        if ((this._BindCursiveLetter == true))
        {
            uFrame.MVVM.Bindings.ViewBindings.BindProperty<UnityEngine.GameObject>(this, this.KeywordBar.CursiveLetterProperty, CursiveLetterChanged, _CursiveLetterOnlyWhenChanged);
        }
    }
    
    public virtual void MinigameNumberChanged(int arg1)
    {
    }
    
    public virtual void CursiveLetterChanged(UnityEngine.GameObject arg1)
    {
    }
}
}
