namespace Welravia
{
    using System.Linq;
    using PixelCrushers.DialogueSystem;
    using uFrame.Kernel;
    using uFrame.MVVM.ViewModels;

    public partial class ConversationManagerViewModelBase : ViewModel
    {
        private P<QuestManager> _QuestManagerProperty;

        public ConversationManagerViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
            _QuestManagerProperty = new P<QuestManager>(this, "QuestManager");
        }

        public virtual P<QuestManager> QuestManagerProperty { get { return _QuestManagerProperty; } set { _QuestManagerProperty = value; } }
        public virtual QuestManager QuestManager { get { return QuestManagerProperty.Value; } set { QuestManagerProperty.Value = value; } }
    }

    public class ConversationManagerViewModel : ConversationManagerViewModelBase
    {
        public ConversationManagerViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// The kind of quest an event belongs to: its quest's Group.
    /// </summary>
    public enum EventProgressType
    {
        Main,
        IAP,
        ExperimentJournal,
        Ending,
    }

    /// <summary>
    /// The quest in progress, read from the Lua quest states each time it is asked for: the first
    /// active quest of the database.
    /// </summary>
    public class QuestManager
    {
        public bool IsOnQuest { get { return CurQuestInfo != null; } }

        public QuestProgressInfo CurQuestInfo
        {
            get
            {
                var item = DialogueManager.MasterDatabase.items.FirstOrDefault(i => QuestLog.GetQuestState(i.Name) == QuestState.Active);
                return item == null ? null : new QuestProgressInfo(item.Name);
            }
        }
    }

    /// <summary>
    /// An active quest at its event in progress: the first entry not yet a success (the last entry
    /// when all are).
    /// </summary>
    public class QuestProgressInfo : EventDetailInfo
    {
        public QuestProgressInfo(string mainName) : base(mainName + "_" + EntryInProgress(mainName))
        {
        }

        static int EntryInProgress(string mainName)
        {
            int size = QuestLog.GetQuestEntryCount(mainName);
            return Enumerable.Range(1, size).FirstOrDefault(i => QuestLog.GetQuestEntryState(mainName, i) != QuestState.Success, size);
        }

        public EventProgressType EventProgressType { get { return DSHelper.GetGroup(MainName).ConvertStringToEnum<EventProgressType>(); } }

        public int EntrySize { get { return QuestLog.GetQuestEntryCount(MainName); } }

        public int GetCompletedEntryCount()
        {
            return Enumerable.Range(1, EntrySize).Count(i => QuestLog.GetQuestEntryState(MainName, i) == QuestState.Success);
        }
    }
}
