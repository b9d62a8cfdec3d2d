// Stand-in for the Dialogue System's manager and runtime pieces (DialogueManager,
// DialogueSystemController, ConversationState, Subtitle, BarkHistory, BarkOrder,
// OverrideActorName, TextMeshProBarkUI, SequencerCommand). The database and its Lua tables load on
// first use; running conversations and barks is a plain stand-in: a conversation says its lines
// whose conditions hold in database order, one a continue, each written to standard output.
// PlaySequence("Name(a, b)") adds the component SequencerCommandName with those parameters to the
// sequencer object, where Unity's messages run it; its Stop() destroys it. Bark writes the line to
// standard output, shows the speaker's bark UI (playing) and sends the speaker OnBarkStart, then
// BarkDuration seconds later hides the bark UI and sends OnBarkEnd.
using System.Collections;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class DialogueManager
    {
        static DialogueDatabase database;
        static readonly DialogueSystemController instance = new DialogueSystemController();
        static readonly DatabaseManager databaseManager = new DatabaseManager();
        static GameObject sequencer;

        public static DialogueSystemController Instance { get { return instance; } }
        public static DialogueDatabase MasterDatabase { get { EnsureLoaded(); return database; } }
        public static DatabaseManager DatabaseManager { get { return databaseManager; } }

        /// <summary>The conversation line showing now; null when no conversation runs.</summary>
        public static ConversationState CurrentConversationState { get; private set; }

        public static void StopConversation() { CurrentConversationState = null; }

        /// <summary>Starts the conversation at its first line whose condition holds (a plain stand-in: lines run in database order).</summary>
        public static void StartConversation(string title)
        {
            var conversation = MasterDatabase.GetConversation(title);
            Say(conversation == null ? null : conversation.dialogueEntries.FirstOrDefault(e => Lua.IsTrue(e.conditionsString)));
        }

        /// <summary>Goes on to the current conversation's next line whose condition holds; after its last, it ends.</summary>
        internal static void ContinueConversation()
        {
            if (CurrentConversationState == null) { Debug.Log("Dialogue System: no conversation to continue"); return; }
            var entry = CurrentConversationState.subtitle.dialogueEntry;
            Say(MasterDatabase.GetConversation(entry.conversationID).dialogueEntries.SkipWhile(e => e != entry).Skip(1).FirstOrDefault(e => Lua.IsTrue(e.conditionsString)));
        }

        static void Say(DialogueEntry entry)
        {
            CurrentConversationState = entry == null ? null : new ConversationState { subtitle = new Subtitle { dialogueEntry = entry } };
            Debug.Log(entry == null ? "Dialogue System: conversation ended" : "Dialogue: " + entry.LookupValue("Dialogue Text"));
        }

        internal static void EnsureLoaded() { if (database == null) ResetDatabase(DatabaseResetOptions.RevertToDefault); }

        /// <summary>Reads Resources/DialogueDatabase.json again and refills Lua from it: the database's initial state.</summary>
        public static void ResetDatabase(DatabaseResetOptions databaseResetOptions)
        {
            database = DialogueDatabase.FromJson(Resources.Load<TextAsset>("DialogueDatabase").text);
            Lua.Load(database);
        }

        static GameObject Sequencer
        {
            get
            {
                if (!sequencer)
                {
                    sequencer = new GameObject("Sequencer");
                    Object.DontDestroyOnLoad(sequencer);
                    sequencer.AddComponent<BarkRunner>();
                }
                return sequencer;
            }
        }

        /// <summary>How long a bark stays up.</summary>
        public const float BarkDuration = 2f;

        /// <summary>
        /// The speaker barks the conversation's next line whose condition holds, in the history's
        /// order; with none, nothing is barked.
        /// </summary>
        public static void Bark(string conversationTitle, Transform speaker, BarkHistory barkHistory)
        {
            var conversation = MasterDatabase.GetConversation(conversationTitle);
            var lines = conversation == null ? new DialogueEntry[0] : conversation.dialogueEntries.Where(e => Lua.IsTrue(e.conditionsString)).ToArray();
            if (lines.Length == 0)
            {
                Debug.LogWarning("Dialogue System: " + speaker.name + " has no valid bark in " + conversationTitle);
                return;
            }
            Sequencer.GetComponent<BarkRunner>().StartCoroutine(Barking(speaker, lines[barkHistory.index++ % lines.Length]));
        }

        static IEnumerator Barking(Transform speaker, DialogueEntry line)
        {
            var barkUI = speaker.GetComponentInChildren<TextMeshPro.TextMeshProBarkUI>(true);
            if (barkUI) { barkUI.IsPlaying = true; barkUI.Show(); }
            speaker.SendMessage("OnBarkStart", speaker);
            Debug.Log("Bark " + speaker.name + ": " + line.LookupValue("Dialogue Text"));
            yield return new WaitForSeconds(BarkDuration);
            if (barkUI) { barkUI.IsPlaying = false; barkUI.Hide(); }
            if (speaker) speaker.SendMessage("OnBarkEnd", speaker);
        }

        class BarkRunner : MonoBehaviour { }

        /// <summary>Runs each "Name(a, b)" of the sequence (';'-separated) as the component SequencerCommandName.</summary>
        public static void PlaySequence(string sequence)
        {
            var sequencer = Sequencer;
            foreach (Match m in Regex.Matches(sequence, @"(\w+)\s*\(([^)]*)\)"))
            {
                var type = Prefabs.FindType("SequencerCommand" + m.Groups[1].Value, typeof(SequencerCommand));
                if (type == null)
                {
                    Debug.LogWarning("Dialogue System: Can't find a sequencer command named " + m.Groups[1].Value + "()");
                    continue;
                }
                var args = m.Groups[2].Value.Trim();
                var command = (SequencerCommand)sequencer.AddComponent(type);
                command.parameters = args.Length == 0 ? new string[0] : args.Split(',').Select(a => a.Trim()).ToArray();
            }
        }
    }

    public class DialogueSystemController
    {
        public DialogueDatabase MasterDatabase { get { return DialogueManager.MasterDatabase; } }
    }

    public class ConversationState { public Subtitle subtitle; }
    public class Subtitle { public DialogueEntry dialogueEntry; }

    public enum BarkOrder { Sequential }

    public class BarkHistory
    {
        internal int index;
        public BarkHistory(BarkOrder order) { }
    }

    /// <summary>Names the actor on its GameObject; only its presence is used here.</summary>
    public class OverrideActorName : MonoBehaviour { }

    /// <summary>A sequencer command: its parameters come from the sequence text.</summary>
    public class SequencerCommand : MonoBehaviour
    {
        internal string[] parameters = new string[0];

        protected string GetParameter(int i, string defaultValue = null) { return i < parameters.Length ? parameters[i] : defaultValue; }
        protected int GetParameterAsInt(int i, int defaultValue = 0)
        {
            return int.TryParse(GetParameter(i), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        }
        protected float GetParameterAsFloat(int i, float defaultValue = 0)
        {
            return float.TryParse(GetParameter(i), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        }
        /// <summary>Ends the command: it is removed at once, so nothing it listens to reaches it again.</summary>
        protected void Stop() { DestroyImmediate(this); }
    }
}

namespace PixelCrushers.DialogueSystem.TextMeshPro
{
    /// <summary>A character's bark bubble: shown and hidden with its GameObject; playing while a bark runs.</summary>
    public class TextMeshProBarkUI : MonoBehaviour
    {
        public bool IsPlaying { get; internal set; }
        public void Show() { gameObject.SetActive(true); }
        public void Hide() { gameObject.SetActive(false); }
    }
}
