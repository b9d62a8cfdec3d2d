// Stand-in for the Dialogue System's Lua side (PixelCrushers.DialogueSystem: Lua, Lua.Result,
// DialogueLua, QuestLog, QuestState, Localization, PersistentDataManager). The Lua is real
// (MoonSharp): the database's tables Variable[], Item[] (also Quest[]), Actor[] and Location[],
// keyed by names whose spaces, dashes and other marks become underscores, and the kit's Lua
// function CurrentQuestState(name) for conditions.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using MoonSharp.Interpreter;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class Lua
    {
        static Script env;

        /// <summary>The Lua environment, filled from the database on first use.</summary>
        internal static Script Env { get { DialogueManager.EnsureLoaded(); return env; } }

        /// <summary>A fresh environment holding the database's tables.</summary>
        internal static void Load(DialogueDatabase db)
        {
            if (env == null)
            {
                // MoonSharp takes the engine stand-in's UnityEngine types for Unity and prints that its
                // Unity script loader failed; scripts are never loaded from files here, so it is muted.
                var console = System.Console.Out;
                System.Console.SetOut(System.IO.TextWriter.Null);
                try { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Script).TypeHandle); }
                finally { System.Console.SetOut(console); }
            }
            env = new Script(CoreModules.Preset_SoftSandbox);
            var variables = new Table(env);
            foreach (var v in db.variables) variables[DialogueLua.Key(v.Key)] = ToLua(v.Value);
            env.Globals["Variable"] = variables;
            env.Globals["Actor"] = Assets(db.actors);
            env.Globals["Item"] = env.Globals["Quest"] = Assets(db.items);
            env.Globals["Location"] = Assets(db.locations);
            env.Globals["CurrentQuestState"] = DynValue.NewCallback((c, a) => DynValue.NewString(QuestLog.StateToString(QuestLog.GetQuestState(a[0].CastToString()))));
        }

        static Table Assets<T>(System.Collections.Generic.List<T> assets) where T : Asset
        {
            var table = new Table(env);
            foreach (var asset in assets)
            {
                var fields = new Table(env);
                foreach (var f in asset.fields) fields[DialogueLua.Key(f.Key)] = ToLua(f.Value);
                table[DialogueLua.Key(asset.Name)] = fields;
            }
            return table;
        }

        /// <summary>A value as Lua keeps it: numbers, booleans and text; anything else (a Vector3) as its text.</summary>
        internal static DynValue ToLua(object value)
        {
            if (value == null) return DynValue.Nil;
            if (value is string s) return DynValue.NewString(s);
            if (value is bool b) return DynValue.NewBoolean(b);
            if (value is int || value is float || value is double || value is long) return DynValue.NewNumber(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            return DynValue.NewString(value.ToString());
        }

        /// <summary>A value as Lua code, for save data.</summary>
        internal static string ToCode(DynValue v)
        {
            switch (v.Type)
            {
                case DataType.String: return "\"" + v.String.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r") + "\"";
                case DataType.Number: return v.Number.ToString("R", CultureInfo.InvariantCulture);
                case DataType.Boolean: return v.Boolean ? "true" : "false";
                case DataType.Table:
                    var sb = new StringBuilder("{");
                    foreach (var p in v.Table.Pairs) sb.Append('[').Append(ToCode(p.Key)).Append("]=").Append(ToCode(p.Value)).Append(", ");
                    return sb.Append('}').ToString();
                default: return "nil";
            }
        }

        /// <summary>Runs Lua code; an error is logged and gives no result.</summary>
        public static Result Run(string luaCode)
        {
            try { return new Result(Env.DoString(luaCode)); }
            catch (InterpreterException ex)
            {
                Debug.LogError("Dialogue System: Lua code '" + luaCode + "' threw exception '" + (ex.DecoratedMessage ?? ex.Message) + "'");
                return new Result(DynValue.Nil);
            }
        }

        /// <summary>Whether a condition holds; an empty condition is true.</summary>
        public static bool IsTrue(string luaCondition)
        {
            return string.IsNullOrWhiteSpace(luaCondition) || Run("return " + luaCondition).AsBool;
        }

        /// <summary>A value read from Lua.</summary>
        public struct Result
        {
            readonly DynValue value;
            internal Result(DynValue value) { this.value = value ?? DynValue.Nil; }

            internal bool HasText { get { return !value.IsNil() && !(value.Type == DataType.String && value.String.Length == 0); } }

            public string AsString
            {
                get
                {
                    if (value.Type == DataType.Boolean) return value.Boolean ? "true" : "false";
                    return value.Type == DataType.String || value.Type == DataType.Number ? value.CastToString() : "nil";
                }
            }
            public float AsFloat
            {
                get
                {
                    if (value.Type == DataType.Number) return (float)value.Number;
                    return value.Type == DataType.String && float.TryParse(value.String, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0f;
                }
            }
            public int AsInt { get { return (int)AsFloat; } }
            public bool AsBool
            {
                get
                {
                    if (value.Type == DataType.Boolean) return value.Boolean;
                    return value.Type == DataType.String && string.Equals(value.String, "true", StringComparison.OrdinalIgnoreCase);
                }
            }
        }
    }

    /// <summary>Reads and writes the database's Lua tables.</summary>
    public static class DialogueLua
    {
        /// <summary>A name as a table key: spaces, dashes and other marks become underscores.</summary>
        internal static string Key(string name) { return Regex.Replace(name, @"[^\p{L}\p{N}_]", "_"); }

        static Table Table(string name) { return Lua.Env.Globals.Get(name).Table; }

        static Lua.Result Get(string table, string element, string field)
        {
            var e = Table(table).Get(Key(element));
            return new Lua.Result(e.Type == DataType.Table ? e.Table.Get(Key(field)) : DynValue.Nil);
        }

        static void Set(string table, string element, string field, object value)
        {
            var t = Table(table);
            var e = t.Get(Key(element));
            if (e.Type != DataType.Table) { e = DynValue.NewTable(Lua.Env); t.Set(Key(element), e); }
            e.Table.Set(Key(field), Lua.ToLua(value));
        }

        public static Lua.Result GetVariable(string variable) { return new Lua.Result(Table("Variable").Get(Key(variable))); }
        public static void SetVariable(string variable, object value) { Table("Variable").Set(Key(variable), Lua.ToLua(value)); }

        public static Lua.Result GetQuestField(string questName, string fieldName) { return Get("Item", questName, fieldName); }
        public static void SetQuestField(string questName, string fieldName, object value) { Set("Item", questName, fieldName, value); }

        /// <summary>The field for the current language ("Field_lang"), else the plain field.</summary>
        public static Lua.Result GetLocalizedQuestField(string questName, string fieldName)
        {
            var language = Localization.Language;
            if (!string.IsNullOrEmpty(language))
            {
                var localized = GetQuestField(questName, fieldName + "_" + language);
                if (localized.HasText) return localized;
            }
            return GetQuestField(questName, fieldName);
        }

        public static Lua.Result GetActorField(string actorName, string fieldName) { return Get("Actor", actorName, fieldName); }
        public static void SetActorField(string actorName, string fieldName, object value) { Set("Actor", actorName, fieldName, value); }

        public static Lua.Result GetLocationField(string locationName, string fieldName) { return Get("Location", locationName, fieldName); }
    }

    public enum QuestState { Unassigned, Active, Success, Failure }

    /// <summary>Quest and entry states, kept in the quest's State and Entry_N_State fields as "unassigned", "active", "success", "failure".</summary>
    public static class QuestLog
    {
        internal static string StateToString(QuestState state) { return state.ToString().ToLowerInvariant(); }
        static QuestState StringToState(string s) { return Enum.TryParse(s, true, out QuestState state) ? state : QuestState.Unassigned; }

        public static QuestState GetQuestState(string questName) { return StringToState(DialogueLua.GetQuestField(questName, "State").AsString); }
        public static void SetQuestState(string questName, QuestState state) { DialogueLua.SetQuestField(questName, "State", StateToString(state)); }
        public static QuestState GetQuestEntryState(string questName, int entryNumber) { return StringToState(DialogueLua.GetQuestField(questName, "Entry_" + entryNumber + "_State").AsString); }
        public static void SetQuestEntryState(string questName, int entryNumber, QuestState state) { DialogueLua.SetQuestField(questName, "Entry_" + entryNumber + "_State", StateToString(state)); }
        public static int GetQuestEntryCount(string questName) { return DialogueLua.GetQuestField(questName, "Entry_Count").AsInt; }
    }

    public static class Localization
    {
        /// <summary>The language code ("en", "ko", "ja", "zhchs", "zhcht"); empty uses the plain fields.</summary>
        public static string Language { get; set; } = "";
    }

    /// <summary>The Lua state as text (Lua code) and back.</summary>
    public static class PersistentDataManager
    {
        public static string GetSaveData()
        {
            var sb = new StringBuilder();
            foreach (var table in new[] { "Variable", "Item", "Actor", "Location" })
                foreach (var p in Lua.Env.Globals.Get(table).Table.Pairs)
                    sb.Append(table).Append('[').Append(Lua.ToCode(p.Key)).Append("]=").Append(Lua.ToCode(p.Value)).Append(";\n");
            return sb.ToString();
        }

        /// <summary>Back to the database's initial state, then the saved values over it.</summary>
        public static void ApplySaveData(string saveData)
        {
            DialogueManager.ResetDatabase(DatabaseResetOptions.RevertToDefault);
            Lua.Run(saveData);
        }
    }
}
