using System.Collections.Generic;
using System.Linq;
using PixelCrushers.DialogueSystem;

/// <summary>
/// Quest order helpers. Every quest has a QuestGameOrder and a Group: "Main", "IAP" (a paid
/// episode, whose main name matches its product, Quest_18 for IAP_Quest_18), "ExperimentJournal"
/// or "Ending".
/// </summary>
public static class DSHelper
{
    internal const string IAPGroup = "IAP";
    internal const string ExperimentJournalGroup = "ExperimentJournal";
    internal const string EndingGroup = "Ending";

    internal static string GetGroup(string questName)
    {
        return DialogueLua.GetQuestField(questName, "Group").AsString;
    }

    static int GetGameOrder(Item quest)
    {
        return DialogueLua.GetQuestField(quest.Name, "QuestGameOrder").AsInt;
    }

    /// <summary>
    /// Quests in game order, leaving out the given groups.
    /// </summary>
    static IEnumerable<Item> GetQuestsInOrder(params string[] exceptGroups)
    {
        return DialogueManager.MasterDatabase.items
            .Where(item => !exceptGroups.Contains(GetGroup(item.Name)))
            .OrderBy(GetGameOrder);
    }

    /// <summary>
    /// The last quest before questGameOrder that is not a paid episode; null when there is none.
    /// </summary>
    public static Item GetPrevItemInOrderOfQuestExceptIAPQuest(int questGameOrder)
    {
        return GetQuestsInOrder(IAPGroup).LastOrDefault(item => GetGameOrder(item) < questGameOrder);
    }

    /// <summary>
    /// The same, also skipping experiment journal quests.
    /// </summary>
    public static Item GetPrevItemInOrderOfQuestExceptIAPQuestAndExperimentJournal(int questGameOrder)
    {
        return GetQuestsInOrder(IAPGroup, ExperimentJournalGroup).LastOrDefault(item => GetGameOrder(item) < questGameOrder);
    }

    /// <summary>
    /// Puts the quest and every one of its entries back to unassigned, so it plays again from its
    /// start.
    /// </summary>
    public static void ResetAllEventsInQuest(string questMainName)
    {
        QuestLog.SetQuestState(questMainName, QuestState.Unassigned);
        int entryCount = QuestLog.GetQuestEntryCount(questMainName);
        for (int i = 1; i <= entryCount; i++)
        {
            QuestLog.SetQuestEntryState(questMainName, i, QuestState.Unassigned);
        }
    }

    /// <summary>
    /// The full name (main name, "_", entry number) of the first entry not yet succeeded: within
    /// the running paid episode while one runs, else along the story in game order, paid episodes
    /// left out. Empty when everything is done.
    /// </summary>
    public static string GetNextQuestFullName()
    {
        IEnumerable<string> questNames = JHTools.IsOnIAPQuestEvent()
            ? new[] { DialogueLua.GetVariable("CurIAPQuestEventMainName").AsString }
            : GetQuestsInOrder(IAPGroup).Select(item => item.Name);

        foreach (string questName in questNames)
        {
            if (QuestLog.GetQuestState(questName) == QuestState.Success)
            {
                continue;
            }
            int entryCount = QuestLog.GetQuestEntryCount(questName);
            for (int i = 1; i <= entryCount; i++)
            {
                if (QuestLog.GetQuestEntryState(questName, i) != QuestState.Success)
                {
                    return questName + "_" + i;
                }
            }
        }
        return string.Empty;
    }
}
