/*
 * Declares empty command types plus the view models and controllers for two journal screens. Each
 * view model creates its properties, and one signal per command, in Bind. Its accessors read and
 * write through those objects, so Bind must run before any of them is used. The controllers
 * override only CreateEmpty, each returning a new, unbound view model of its screen that shares
 * the controller's event aggregator.
 */
namespace Welravia
{
    using System.Collections.Generic;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;

    /// <summary>
    /// These command types carry no data; they serve only as type arguments of the signals below,
    /// and ReloadCommand is used by both journal view models.
    /// </summary>
    public class SaveCommand : ViewModelCommand { }
    public class LoadCommand : ViewModelCommand { }
    public class ReloadCommand : ViewModelCommand { }
    public class LoadLondonJournalItemsCommand : ViewModelCommand { }
    public class ResetLondonJournalItemsCommand : ViewModelCommand { }
    public class LoadLondonJournalItemHintInfoCommand : ViewModelCommand { }
    public class UnlockLondonJournalItemCommand : ViewModelCommand { }
    public class RestoreLondonJournalItemCommand : ViewModelCommand { }
    public class LoadQuestJournalItemsCommand : ViewModelCommand { }
    public class SetQuestJournalItemSaveDataCommand : ViewModelCommand { }
    public class UnlockQuestJournalItemInfoCommand : ViewModelCommand { }

    /// <summary>
    /// The journal screen: its selected item and item indexes by chapter; its commands reach no handler in this source.
    /// </summary>
    public partial class LondonJournalViewModelBase : BaseUIViewModel
    {
        /// <summary>
        /// Index of the chosen journal item, kept as a plain int with no range check here.
        /// </summary>
        private P<int> _SelectedItemProperty;
        /// <summary>
        /// Nothing in this code fills or sizes this list; whatever code sets it decides the chapter
        /// and item layout.
        /// </summary>
        private P<List<List<int>>> _ItemIndexByChapterListProperty;
        /// <summary>
        /// One signal per command, each created in Bind with this view model as its owner.
        /// </summary>
        private Signal<SaveCommand> _Save;
        private Signal<LoadCommand> _Load;
        private Signal<ReloadCommand> _Reload;
        private Signal<LoadLondonJournalItemsCommand> _LoadLondonJournalItems;
        private Signal<ResetLondonJournalItemsCommand> _ResetLondonJournalItems;
        private Signal<LoadLondonJournalItemHintInfoCommand> _LoadLondonJournalItemHintInfo;
        private Signal<UnlockLondonJournalItemCommand> _UnlockLondonJournalItem;
        private Signal<RestoreLondonJournalItemCommand> _RestoreLondonJournalItem;

        public LondonJournalViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        /// <summary>
        /// base.Bind runs first, then every property and signal is created anew. Calling Bind again
        /// replaces them, and anything subscribed to the old objects stays attached to those.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            // Each string name matches its public property's name without the Property suffix.
            _SelectedItemProperty = new P<int>(this, "SelectedItem");
            _ItemIndexByChapterListProperty = new P<List<List<int>>>(this, "ItemIndexByChapterList");
            _Save = new Signal<SaveCommand>(this);
            _Load = new Signal<LoadCommand>(this);
            _Reload = new Signal<ReloadCommand>(this);
            _LoadLondonJournalItems = new Signal<LoadLondonJournalItemsCommand>(this);
            _ResetLondonJournalItems = new Signal<ResetLondonJournalItemsCommand>(this);
            _LoadLondonJournalItemHintInfo = new Signal<LoadLondonJournalItemHintInfoCommand>(this);
            _UnlockLondonJournalItem = new Signal<UnlockLondonJournalItemCommand>(this);
            _RestoreLondonJournalItem = new Signal<RestoreLondonJournalItemCommand>(this);
        }

        /// <summary>
        /// Each value accessor goes through its Property accessor, so a subclass that overrides the
        /// Property accessor changes where the value is read and written.
        /// </summary>
        public virtual P<int> SelectedItemProperty { get { return _SelectedItemProperty; } set { _SelectedItemProperty = value; } }
        public virtual int SelectedItem { get { return SelectedItemProperty.Value; } set { SelectedItemProperty.Value = value; } }
        public virtual P<List<List<int>>> ItemIndexByChapterListProperty { get { return _ItemIndexByChapterListProperty; } set { _ItemIndexByChapterListProperty = value; } }
        public virtual List<List<int>> ItemIndexByChapterList { get { return ItemIndexByChapterListProperty.Value; } set { ItemIndexByChapterListProperty.Value = value; } }
        /// <summary>
        /// The setters let the signals be swapped for others after Bind.
        /// </summary>
        public virtual Signal<SaveCommand> Save { get { return _Save; } set { _Save = value; } }
        public virtual Signal<LoadCommand> Load { get { return _Load; } set { _Load = value; } }
        public virtual Signal<ReloadCommand> Reload { get { return _Reload; } set { _Reload = value; } }
        public virtual Signal<LoadLondonJournalItemsCommand> LoadLondonJournalItems { get { return _LoadLondonJournalItems; } set { _LoadLondonJournalItems = value; } }
        public virtual Signal<ResetLondonJournalItemsCommand> ResetLondonJournalItems { get { return _ResetLondonJournalItems; } set { _ResetLondonJournalItems = value; } }
        public virtual Signal<LoadLondonJournalItemHintInfoCommand> LoadLondonJournalItemHintInfo { get { return _LoadLondonJournalItemHintInfo; } set { _LoadLondonJournalItemHintInfo = value; } }
        public virtual Signal<UnlockLondonJournalItemCommand> UnlockLondonJournalItem { get { return _UnlockLondonJournalItem; } set { _UnlockLondonJournalItem = value; } }
        public virtual Signal<RestoreLondonJournalItemCommand> RestoreLondonJournalItem { get { return _RestoreLondonJournalItem; } set { _RestoreLondonJournalItem = value; } }
    }

    /// <summary>
    /// The concrete journal type that CreateEmpty returns; it adds nothing to its base.
    /// </summary>
    public class LondonJournalViewModel : LondonJournalViewModelBase
    {
        public LondonJournalViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// The quest journal screen: unlocked item counts and the current quest order; its commands reach no handler in this source.
    /// </summary>
    public partial class QuestJournalViewModelBase : BaseUIViewModel
    {
        /// <summary>
        /// A SortedDictionary, so enumerating it yields its keys in ascending order.
        /// </summary>
        private P<SortedDictionary<int, int>> _UnlockedItemNumDictProperty;
        /// <summary>
        /// Plain int position of the current quest; nothing here bounds it.
        /// </summary>
        private P<int> _CurrentQuestGameOrderProperty;
        /// <summary>
        /// This is a separate object from the London journal's Reload signal, although both use
        /// ReloadCommand.
        /// </summary>
        private Signal<ReloadCommand> _Reload;
        private Signal<LoadQuestJournalItemsCommand> _LoadQuestJournalItems;
        private Signal<SetQuestJournalItemSaveDataCommand> _SetQuestJournalItemSaveData;
        private Signal<UnlockQuestJournalItemInfoCommand> _UnlockQuestJournalItemInfo;

        public QuestJournalViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        /// <summary>
        /// Same order as the London Bind: base first, then two properties and four signals.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            _UnlockedItemNumDictProperty = new P<SortedDictionary<int, int>>(this, "UnlockedItemNumDict");
            _CurrentQuestGameOrderProperty = new P<int>(this, "CurrentQuestGameOrder");
            _Reload = new Signal<ReloadCommand>(this);
            _LoadQuestJournalItems = new Signal<LoadQuestJournalItemsCommand>(this);
            _SetQuestJournalItemSaveData = new Signal<SetQuestJournalItemSaveDataCommand>(this);
            _UnlockQuestJournalItemInfo = new Signal<UnlockQuestJournalItemInfoCommand>(this);
        }

        public virtual P<SortedDictionary<int, int>> UnlockedItemNumDictProperty { get { return _UnlockedItemNumDictProperty; } set { _UnlockedItemNumDictProperty = value; } }
        public virtual SortedDictionary<int, int> UnlockedItemNumDict { get { return UnlockedItemNumDictProperty.Value; } set { UnlockedItemNumDictProperty.Value = value; } }
        public virtual P<int> CurrentQuestGameOrderProperty { get { return _CurrentQuestGameOrderProperty; } set { _CurrentQuestGameOrderProperty = value; } }
        public virtual int CurrentQuestGameOrder { get { return CurrentQuestGameOrderProperty.Value; } set { CurrentQuestGameOrderProperty.Value = value; } }
        public virtual Signal<ReloadCommand> Reload { get { return _Reload; } set { _Reload = value; } }
        public virtual Signal<LoadQuestJournalItemsCommand> LoadQuestJournalItems { get { return _LoadQuestJournalItems; } set { _LoadQuestJournalItems = value; } }
        public virtual Signal<SetQuestJournalItemSaveDataCommand> SetQuestJournalItemSaveData { get { return _SetQuestJournalItemSaveData; } set { _SetQuestJournalItemSaveData = value; } }
        public virtual Signal<UnlockQuestJournalItemInfoCommand> UnlockQuestJournalItemInfo { get { return _UnlockQuestJournalItemInfo; } set { _UnlockQuestJournalItemInfo = value; } }
    }

    public class QuestJournalViewModel : QuestJournalViewModelBase
    {
        public QuestJournalViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// Overrides only CreateEmpty. The view model's constructor does not call Bind, so the object
    /// returned cannot yet be used through its accessors.
    /// </summary>
    public class LondonJournalController : BaseUIController
    {
        public override ViewModel CreateEmpty()
        {
            return new LondonJournalViewModel(EventAggregator);
        }
    }

    /// <summary>
    /// Same as LondonJournalController, but it makes the quest journal's view model.
    /// </summary>
    public class QuestJournalController : BaseUIController
    {
        public override ViewModel CreateEmpty()
        {
            return new QuestJournalViewModel(EventAggregator);
        }
    }
}
