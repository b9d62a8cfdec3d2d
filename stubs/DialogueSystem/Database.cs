// Stand-in for the Dialogue System's dialogue database (DialogueDatabase, Asset, Actor, Item,
// Location, Conversation, DialogueEntry, DatabaseManager, DatabaseResetOptions), read from the plain
// JSON file Resources/DialogueDatabase.json: {"version", "variables": {name: value}, "actors",
// "items", "locations", "conversations": [{field: value, ..., "entries": [{"ID", "Conditions" (Lua),
// field: value, ...}]}]}. Quests are items, as in the kit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace PixelCrushers.DialogueSystem
{
    public class DialogueDatabase
    {
        public string version;
        public List<Item> items = new List<Item>();
        internal readonly List<Actor> actors = new List<Actor>();
        internal readonly List<Location> locations = new List<Location>();
        internal readonly List<Conversation> conversations = new List<Conversation>();
        internal readonly Dictionary<string, object> variables = new Dictionary<string, object>();

        public Actor GetActor(string actorName) { return actors.FirstOrDefault(a => a.Name == actorName); }
        public Conversation GetConversation(string conversationTitle) { return conversations.FirstOrDefault(c => c.Title == conversationTitle); }
        public Conversation GetConversation(int conversationID) { return conversations.FirstOrDefault(c => c.id == conversationID); }

        internal static DialogueDatabase FromJson(string json)
        {
            var root = JsonDocument.Parse(json).RootElement;
            var db = new DialogueDatabase { version = root.GetProperty("version").GetString() };
            foreach (var v in root.GetProperty("variables").EnumerateObject()) db.variables[v.Name] = Value(v.Value);
            Fill(db.actors, root, "actors");
            Fill(db.items, root, "items");
            Fill(db.locations, root, "locations");
            Fill(db.conversations, root, "conversations");
            return db;
        }

        static void Fill<T>(List<T> list, JsonElement root, string name) where T : Asset, new()
        {
            foreach (var e in root.GetProperty(name).EnumerateArray())
            {
                var asset = Read<T>(e);
                if (asset is Conversation c && e.TryGetProperty("entries", out var entries))
                    foreach (var d in entries.EnumerateArray())
                    {
                        var entry = Read<DialogueEntry>(d);
                        entry.id = Convert.ToInt32(entry.Lookup("ID"), CultureInfo.InvariantCulture);
                        entry.conversationID = c.id;
                        entry.conditionsString = entry.Lookup("Conditions") as string;
                        c.dialogueEntries.Add(entry);
                    }
                list.Add(asset);
            }
        }

        static T Read<T>(JsonElement e) where T : Asset, new()
        {
            var asset = new T();
            foreach (var p in e.EnumerateObject()) asset.fields[p.Name] = Value(p.Value);
            return asset;
        }

        static object Value(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }

    /// <summary>A database record: its fields as the database holds them (Lua keeps the live values).</summary>
    public class Asset
    {
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public string Name { get { return Lookup("Name") as string; } }
        public string LookupValue(string title) { return Lookup(title)?.ToString(); }
        public float LookupFloat(string title)
        {
            var v = Lookup(title);
            return v == null ? 0f : Convert.ToSingle(v, CultureInfo.InvariantCulture);
        }
        internal object Lookup(string title) { return fields.TryGetValue(title, out var v) ? v : null; }
    }

    public class Actor : Asset { }
    public class Item : Asset { }
    public class Location : Asset { }

    public class Conversation : Asset
    {
        /// <summary>Its lines in database order.</summary>
        public readonly List<DialogueEntry> dialogueEntries = new List<DialogueEntry>();
        public string Title { get { return Lookup("Title") as string; } }
        internal int id { get { return Convert.ToInt32(Lookup("ID"), CultureInfo.InvariantCulture); } }
    }

    /// <summary>A conversation's line; it may be spoken while its Lua condition holds (an empty one always).</summary>
    public class DialogueEntry : Asset
    {
        public int id, conversationID;
        public string conditionsString;
    }

    public class DatabaseManager
    {
        public DialogueDatabase DefaultDatabase { get { return DialogueManager.MasterDatabase; } }
    }

    /// <summary>With one database both mean: reload it and its Lua tables as they start.</summary>
    public enum DatabaseResetOptions { KeepAllLoaded, RevertToDefault }
}
