/*
 * Base view for the read-letter minigame popup. InitializeViewModel resolves the
 * inspector-assigned cursor view to its LetterCursorViewModel. Bind mirrors the view model's
 * KeywordBarCollection as child views under a chosen parent transform, building each one through
 * KeywordBarCollectionCreateView and offering empty added and removed hooks to subclasses.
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

	public class ReadLetterMinigameUIViewBase : BasePopupUIView
{
    /// <summary>
    /// Holds a view, not a view model; InitializeViewModel looks up the view model behind it.
    /// </summary>
    [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    public uFrame.MVVM.Views.ViewBase _Cursor;
    
    /// <summary>
    /// This parent transform and the view-first flag below are passed unchanged to
    /// BindToViewCollection.
    /// </summary>
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    [uFrame.MVVM.Attributes.UFGroup("KeywordBarCollection")]
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("_KeywordBarCollectionparent")]
    protected UnityEngine.Transform _KeywordBarCollectionParent;
    
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("_KeywordBarCollectionviewFirst")]
    [uFrame.MVVM.Attributes.UFGroup("KeywordBarCollection")]
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    protected bool _KeywordBarCollectionViewFirst;
    
    [uFrame.MVVM.Attributes.UFToggleGroup("KeywordBarCollection")]
    [UnityEngine.HideInInspector()]
    public bool _BindKeywordBarCollection = true;
    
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
            return typeof(ReadLetterMinigameUIViewModel);
        }
    }
    
    public ReadLetterMinigameUIViewModel ReadLetterMinigameUI
    {
        get
        {
            return ((ReadLetterMinigameUIViewModel)(this.ViewModelObject));
        }
    }
    
    protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
    {
        base.InitializeViewModel(model);
        ReadLetterMinigameUIViewModel concreteModel = ((ReadLetterMinigameUIViewModel)(model));
        // With no cursor view assigned, Cursor becomes null. If the fetched view model is not a
        // LetterCursorViewModel, the as cast also yields null rather than throwing.
        concreteModel.Cursor = ((_Cursor != null) ? (uFrame.MVVM.Services.ViewService.FetchViewModel(_Cursor) as LetterCursorViewModel) : null);
    }
    
    public override void Bind()
    {
        base.Bind();
        if ((this._BindKeywordBarCollection == true))
        {
            uFrame.MVVM.Bindings.ViewBindings.BindToViewCollection(this, this.ReadLetterMinigameUI.KeywordBarCollection, KeywordBarCollectionCreateView, KeywordBarCollectionAdded, KeywordBarCollectionRemoved, _KeywordBarCollectionParent, _KeywordBarCollectionViewFirst);
        }
    }
    
    /// <summary>
    /// By default each keyword bar view model gets its view from InstantiateView; override this to
    /// change how those views are built.
    /// </summary>
    public virtual uFrame.MVVM.Views.ViewBase KeywordBarCollectionCreateView(uFrame.MVVM.ViewModels.ViewModel viewModel)
    {
        return this.InstantiateView(viewModel);
    }
    
    /// <summary>
    /// Empty hooks passed to BindToViewCollection alongside the create callback; subclasses
    /// override them to react to views entering or leaving the collection.
    /// </summary>
    public virtual void KeywordBarCollectionAdded(uFrame.MVVM.Views.ViewBase view)
    {
    }
    
    public virtual void KeywordBarCollectionRemoved(uFrame.MVVM.Views.ViewBase view)
    {
    }
}
}
