using PixelCrushers.DialogueSystem;

/// <summary>
/// One event of a quest, named by its full name: the quest's main name, "_", the entry number
/// ("Quest_3_2" is entry 2 of Quest_3).
/// </summary>
public class EventDetailInfo
{
    public string MainName { get; private set; }
    public int EntryNum { get; private set; }
    public string FullName { get; private set; }

    public EventDetailInfo(string fullName)
    {
        FullName = fullName;
        int split = fullName.LastIndexOf('_');
        MainName = fullName.Substring(0, split);
        EntryNum = int.Parse(fullName.Substring(split + 1));
    }

    public bool IsEndingEvent()
    {
        return DSHelper.GetGroup(MainName) == DSHelper.EndingGroup;
    }

    public bool IsIAPEvent()
    {
        return DSHelper.GetGroup(MainName) == DSHelper.IAPGroup;
    }

    /// <summary>
    /// The event's entry has succeeded.
    /// </summary>
    public bool IsCompleted()
    {
        return QuestLog.GetQuestEntryState(MainName, EntryNum) == QuestState.Success;
    }
}
