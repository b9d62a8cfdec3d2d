namespace Welravia
{
	using System;
	using UnityEngine;
	using System.Collections.Generic;
	using uFrame.Attributes;
	using uFrame.MVVM;
	using uFrame.Kernel;
	using uFrame.MVVM.ViewModels;
	using uFrame.MVVM.Views;
    using uFrame.MVVM.Models;
	using UniRx;

	/// <summary>
	/// Base view for the journal. It seeds the selected item and the per-chapter item index lists,
	/// binds SelectedItem, and sends save, load and item commands to the LondonJournalViewModel.
	/// </summary>
	public class LondonJournalUIViewBase : BaseUIView
{
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
    public int _SelectedItem;
    
    [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    public System.Collections.Generic.List<System.Collections.Generic.List<int>> _ItemIndexByChapterList;
    
    [uFrame.MVVM.Attributes.UFGroup("SelectedItem")]
    [UnityEngine.SerializeField()]
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("_SelectedItemonlyWhenChanged")]
    [UnityEngine.HideInInspector()]
    protected bool _SelectedItemOnlyWhenChanged;
    
    [uFrame.MVVM.Attributes.UFToggleGroup("SelectedItem")]
    [UnityEngine.HideInInspector()]
    public bool _BindSelectedItem = true;
    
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
            return typeof(LondonJournalViewModel);
        }
    }
    
    public LondonJournalViewModel LondonJournal
    {
        get
        {
            return ((LondonJournalViewModel)(this.ViewModelObject));
        }
    }
    
    protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
    {
        base.InitializeViewModel(model);
        LondonJournalViewModel concreteModel = ((LondonJournalViewModel)(model));
        concreteModel.SelectedItem = this._SelectedItem;
        // The list is handed over by reference, so changes made through the view model also change
        // this serialized field.
        concreteModel.ItemIndexByChapterList = this._ItemIndexByChapterList;
    }
    
    public override void Bind()
    {
        base.Bind();
        if ((this._BindSelectedItem == true))
        {
            // With the only-when-changed flag false, SelectedItemChanged also runs once with the
            // starting value when binding is made.
            uFrame.MVVM.Bindings.ViewBindings.BindProperty<int>(this, this.LondonJournal.SelectedItemProperty, SelectedItemChanged, _SelectedItemOnlyWhenChanged);
        }
    }
    
    public virtual void SelectedItemChanged(int arg1)
    {
    }
    
    /// <summary>
    /// This will execute the "Save" command on this view's ViewModel.  You can bind an event to this command to occur when the "Save" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteSave()
    {
        // Each call builds a new command with Sender set to this view's model, and OnNext delivers
        // it to everything subscribed to the signal.
        uFrame.MVVM.ViewModels.Signal<SaveCommand> t = this.LondonJournal.Save;
        SaveCommand command = new SaveCommand();
        command.Sender = this.LondonJournal;
        t.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "Load" command on this view's ViewModel.  You can bind an event to this command to occur when the "Load" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteLoad()
    {
        uFrame.MVVM.ViewModels.Signal<LoadCommand> t = this.LondonJournal.Load;
        LoadCommand command = new LoadCommand();
        command.Sender = this.LondonJournal;
        t.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "Reload" command on this view's ViewModel.  You can bind an event to this command to occur when the "Reload" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteReload()
    {
        uFrame.MVVM.ViewModels.Signal<ReloadCommand> t = this.LondonJournal.Reload;
        ReloadCommand command = new ReloadCommand();
        command.Sender = this.LondonJournal;
        t.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "LoadLondonJournalItems" command on this view's ViewModel.  You can bind an event to this command to occur when the "LoadLondonJournalItems" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteLoadLondonJournalItems()
    {
        uFrame.MVVM.ViewModels.Signal<LoadLondonJournalItemsCommand> t = this.LondonJournal.LoadLondonJournalItems;
        LoadLondonJournalItemsCommand command = new LoadLondonJournalItemsCommand();
        command.Sender = this.LondonJournal;
        t.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "ResetLondonJournalItems" command on this view's ViewModel.  You can bind an event to this command to occur when the "ResetLondonJournalItems" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteResetLondonJournalItems()
    {
        uFrame.MVVM.ViewModels.Signal<ResetLondonJournalItemsCommand> t = this.LondonJournal.ResetLondonJournalItems;
        ResetLondonJournalItemsCommand command = new ResetLondonJournalItemsCommand();
        command.Sender = this.LondonJournal;
        t.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "LoadLondonJournalItemHintInfo" command on this view's ViewModel.  You can bind an event to this command to occur when the "LoadLondonJournalItemHintInfo" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteLoadLondonJournalItemHintInfo()
    {
        uFrame.MVVM.ViewModels.Signal<LoadLondonJournalItemHintInfoCommand> t = this.LondonJournal.LoadLondonJournalItemHintInfo;
        LoadLondonJournalItemHintInfoCommand command = new LoadLondonJournalItemHintInfoCommand();
        command.Sender = this.LondonJournal;
        t.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "RestoreLondonJournalItem" command on this view's ViewModel.  You can bind an event to this command to occur when the "RestoreLondonJournalItem" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteRestoreLondonJournalItem()
    {
        uFrame.MVVM.ViewModels.Signal<RestoreLondonJournalItemCommand> t = this.LondonJournal.RestoreLondonJournalItem;
        RestoreLondonJournalItemCommand command = new RestoreLondonJournalItemCommand();
        command.Sender = this.LondonJournal;
        t.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "Save" command on this view's ViewModel.  You can bind an event to this command to occur when the "Save" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteSave(SaveCommand command)
    {
        // A command passed in has its Sender overwritten with this view's model, whatever it was
        // set to before.
        command.Sender = this.LondonJournal;
        this.LondonJournal.Save.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "Load" command on this view's ViewModel.  You can bind an event to this command to occur when the "Load" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteLoad(LoadCommand command)
    {
        command.Sender = this.LondonJournal;
        this.LondonJournal.Load.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "Reload" command on this view's ViewModel.  You can bind an event to this command to occur when the "Reload" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteReload(ReloadCommand command)
    {
        command.Sender = this.LondonJournal;
        this.LondonJournal.Reload.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "LoadLondonJournalItems" command on this view's ViewModel.  You can bind an event to this command to occur when the "LoadLondonJournalItems" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteLoadLondonJournalItems(LoadLondonJournalItemsCommand command)
    {
        command.Sender = this.LondonJournal;
        this.LondonJournal.LoadLondonJournalItems.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "ResetLondonJournalItems" command on this view's ViewModel.  You can bind an event to this command to occur when the "ResetLondonJournalItems" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteResetLondonJournalItems(ResetLondonJournalItemsCommand command)
    {
        command.Sender = this.LondonJournal;
        this.LondonJournal.ResetLondonJournalItems.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "LoadLondonJournalItemHintInfo" command on this view's ViewModel.  You can bind an event to this command to occur when the "LoadLondonJournalItemHintInfo" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteLoadLondonJournalItemHintInfo(LoadLondonJournalItemHintInfoCommand command)
    {
        command.Sender = this.LondonJournal;
        this.LondonJournal.LoadLondonJournalItemHintInfo.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "UnlockLondonJournalItem" command on this view's ViewModel.  You can bind an event to this command to occur when the "UnlockLondonJournalItem" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteUnlockLondonJournalItem(UnlockLondonJournalItemCommand command)
    {
        // UnlockLondonJournalItem can only be sent with a ready-made command; no overload here
        // builds one.
        command.Sender = this.LondonJournal;
        this.LondonJournal.UnlockLondonJournalItem.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "RestoreLondonJournalItem" command on this view's ViewModel.  You can bind an event to this command to occur when the "RestoreLondonJournalItem" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteRestoreLondonJournalItem(RestoreLondonJournalItemCommand command)
    {
        command.Sender = this.LondonJournal;
        this.LondonJournal.RestoreLondonJournalItem.OnNext(command);
    }
}
}
