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
	/// Base view for the quest journal. It seeds the unlocked item counts and the current quest
	/// order, and sends reload, load and save-data commands.
	/// </summary>
	public class QuestJournalUIViewBase : BaseUIView
{
    [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    public System.Collections.Generic.SortedDictionary<int, int> _UnlockedItemNumDict;
    
    [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector()]
    [UnityEngine.SerializeField()]
    public int _CurrentQuestGameOrder;
    
    [UnityEngine.SerializeField()]
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("_CurrentQuestGameOrderonlyWhenChanged")]
    [uFrame.MVVM.Attributes.UFGroup("CurrentQuestGameOrder")]
    [UnityEngine.HideInInspector()]
    protected bool _CurrentQuestGameOrderOnlyWhenChanged;
    
    [uFrame.MVVM.Attributes.UFToggleGroup("CurrentQuestGameOrder")]
    [UnityEngine.HideInInspector()]
    public bool _BindCurrentQuestGameOrder = true;
    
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
            return typeof(QuestJournalViewModel);
        }
    }
    
    public QuestJournalViewModel QuestJournal
    {
        get
        {
            return ((QuestJournalViewModel)(this.ViewModelObject));
        }
    }
    
    protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
    {
        base.InitializeViewModel(model);
        QuestJournalViewModel concreteModel = ((QuestJournalViewModel)(model));
        // The dictionary is passed by reference, null included, so the view model has to cope with
        // it being null.
        concreteModel.UnlockedItemNumDict = this._UnlockedItemNumDict;
        concreteModel.CurrentQuestGameOrder = this._CurrentQuestGameOrder;
    }
    
    public override void Bind()
    {
        base.Bind();
        if ((this._BindCurrentQuestGameOrder == true))
        {
            // With the only-when-changed flag false, the handler also runs once straight away with
            // the starting order value.
            uFrame.MVVM.Bindings.ViewBindings.BindProperty<int>(this, this.QuestJournal.CurrentQuestGameOrderProperty, CurrentQuestGameOrderChanged, _CurrentQuestGameOrderOnlyWhenChanged);
        }
    }
    
    public virtual void CurrentQuestGameOrderChanged(int arg1)
    {
    }
    
    /// <summary>
    /// This will execute the "Reload" command on this view's ViewModel.  You can bind an event to this command to occur when the "Reload" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteReload()
    {
        uFrame.MVVM.ViewModels.Signal<ReloadCommand> t = this.QuestJournal.Reload;
        ReloadCommand command = new ReloadCommand();
        command.Sender = this.QuestJournal;
        t.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "LoadQuestJournalItems" command on this view's ViewModel.  You can bind an event to this command to occur when the "LoadQuestJournalItems" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteLoadQuestJournalItems()
    {
        uFrame.MVVM.ViewModels.Signal<LoadQuestJournalItemsCommand> t = this.QuestJournal.LoadQuestJournalItems;
        LoadQuestJournalItemsCommand command = new LoadQuestJournalItemsCommand();
        command.Sender = this.QuestJournal;
        t.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "SetQuestJournalItemSaveData" command on this view's ViewModel.  You can bind an event to this command to occur when the "SetQuestJournalItemSaveData" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteSetQuestJournalItemSaveData()
    {
        uFrame.MVVM.ViewModels.Signal<SetQuestJournalItemSaveDataCommand> t = this.QuestJournal.SetQuestJournalItemSaveData;
        SetQuestJournalItemSaveDataCommand command = new SetQuestJournalItemSaveDataCommand();
        command.Sender = this.QuestJournal;
        t.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "Reload" command on this view's ViewModel.  You can bind an event to this command to occur when the "Reload" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteReload(ReloadCommand command)
    {
        command.Sender = this.QuestJournal;
        this.QuestJournal.Reload.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "LoadQuestJournalItems" command on this view's ViewModel.  You can bind an event to this command to occur when the "LoadQuestJournalItems" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteLoadQuestJournalItems(LoadQuestJournalItemsCommand command)
    {
        command.Sender = this.QuestJournal;
        this.QuestJournal.LoadQuestJournalItems.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "SetQuestJournalItemSaveData" command on this view's ViewModel.  You can bind an event to this command to occur when the "SetQuestJournalItemSaveData" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteSetQuestJournalItemSaveData(SetQuestJournalItemSaveDataCommand command)
    {
        command.Sender = this.QuestJournal;
        this.QuestJournal.SetQuestJournalItemSaveData.OnNext(command);
    }
    
    /// <summary>
    /// This will execute the "UnlockQuestJournalItemInfo" command on this view's ViewModel.  You can bind an event to this command to occur when the "UnlockQuestJournalItemInfo" command is executed, or invoke the command to execute it.
    /// </summary>
    public virtual void ExecuteUnlockQuestJournalItemInfo(UnlockQuestJournalItemInfoCommand command)
    {
        // UnlockQuestJournalItemInfo has only this overload, which takes a ready-made command.
        command.Sender = this.QuestJournal;
        this.QuestJournal.UnlockQuestJournalItemInfo.OnNext(command);
    }
}
}
