// Stand-in for the Game Data Editor runtime's data manager and its dictionary extensions: reads the
// game's data file (Resources/<name>.json: item key -> {"_gdeSchema": schema, field: value}), keeps
// changed values as saved data in PlayerPrefs ("<item>_<field>"), saves them and resets them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
    public static class GDEDataManager
    {
        static Dictionary<string, Dictionary<string, object>> dataDictionary = new Dictionary<string, Dictionary<string, object>>();
        static Dictionary<string, List<string>> dataKeysBySchema = new Dictionary<string, List<string>>();

        /// <summary>Loads the data file Resources/<paramref name="dataFilePath"/>.json, replacing what an earlier Init loaded.</summary>
        public static bool Init(string dataFilePath)
        {
            dataDictionary = new Dictionary<string, Dictionary<string, object>>();
            dataKeysBySchema = new Dictionary<string, List<string>>();
            var asset = Resources.Load<TextAsset>(dataFilePath);
            if (asset == null)
            {
                Debug.LogError("GDE data file not found: " + dataFilePath);
                return false;
            }
            using (var doc = JsonDocument.Parse(asset.text))
                foreach (var item in doc.RootElement.EnumerateObject())
                {
                    var dict = (Dictionary<string, object>)ToValue(item.Value);
                    dataDictionary[item.Name] = dict;
                    string schema;
                    if (dict.TryGetString("_gdeSchema", out schema)) RegisterItem(schema, item.Name);
                }
            return true;
        }

        static object ToValue(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => ToValue(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(ToValue).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: int i; return e.TryGetInt32(out i) ? (object)i : e.GetSingle();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static void RegisterItem(string schema, string key)
        {
            List<string> keys;
            if (!dataKeysBySchema.TryGetValue(schema, out keys)) dataKeysBySchema[schema] = keys = new List<string>();
            if (!keys.Contains(key)) keys.Add(key);
        }

        /// <summary>The item's data as the file has it (null and false for an item not in the file).</summary>
        public static bool Get(string key, out Dictionary<string, object> data) { return dataDictionary.TryGetValue(key, out data); }

        public static bool GetAllDataKeysBySchema(string schema, out List<string> dataKeys)
        {
            List<string> keys;
            dataKeys = dataKeysBySchema.TryGetValue(schema, out keys) ? new List<string>(keys) : null;
            return dataKeys != null;
        }

        static string SavedKey(string key, string field) { return key + "_" + field; }

        public static void SetBool(string key, string field, bool value) { PlayerPrefs.SetInt(SavedKey(key, field), value ? 1 : 0); }
        public static bool GetBool(string key, string field, bool defaultVal) { return PlayerPrefs.GetInt(SavedKey(key, field), defaultVal ? 1 : 0) != 0; }
        public static void SetInt(string key, string field, int value) { PlayerPrefs.SetInt(SavedKey(key, field), value); }
        public static int GetInt(string key, string field, int defaultVal) { return PlayerPrefs.GetInt(SavedKey(key, field), defaultVal); }
        public static void SetString(string key, string field, string value) { PlayerPrefs.SetString(SavedKey(key, field), value); }
        public static string GetString(string key, string field, string defaultVal) { return PlayerPrefs.GetString(SavedKey(key, field), defaultVal); }
        public static void SetStringList(string key, string field, List<string> value) { PlayerPrefs.SetString(SavedKey(key, field), JsonSerializer.Serialize(value)); }
        public static List<string> GetStringList(string key, string field, List<string> defaultVal)
        {
            var saved = SavedKey(key, field);
            return PlayerPrefs.HasKey(saved) ? JsonSerializer.Deserialize<List<string>>(PlayerPrefs.GetString(saved)) : defaultVal;
        }

        /// <summary>Drops the field's saved value, so the file's value shows again.</summary>
        public static void ResetToDefault(string key, string field) { PlayerPrefs.DeleteKey(SavedKey(key, field)); }

        public static void Save() { PlayerPrefs.Save(); }

        /// <summary>Drops every saved value of the file's items, so the file's values show again.</summary>
        public static void ClearSaved()
        {
            foreach (var item in dataDictionary)
                foreach (var field in item.Value.Keys) ResetToDefault(item.Key, field);
        }
    }

    public static class GDEExtensionMethods
    {
        public static void Merge(this Dictionary<string, object> dict, bool overwrite, Dictionary<string, object> other)
        {
            foreach (var pair in other)
                if (overwrite || !dict.ContainsKey(pair.Key)) dict[pair.Key] = pair.Value;
        }

        public static Dictionary<string, object> ToGDEDict<T>(this T value, string key)
        {
            return new Dictionary<string, object> { { key, value } };
        }

        static bool TryGet(Dictionary<string, object> dict, string key, out object value)
        {
            value = null;
            return dict != null && dict.TryGetValue(key, out value);
        }

        public static bool TryGetBool(this Dictionary<string, object> dict, string key, out bool value)
        {
            object v;
            var found = TryGet(dict, key, out v);
            value = found && Convert.ToBoolean(v);
            return found;
        }

        public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int value)
        {
            object v;
            var found = TryGet(dict, key, out v);
            value = found ? Convert.ToInt32(v) : 0;
            return found;
        }

        public static bool TryGetString(this Dictionary<string, object> dict, string key, out string value)
        {
            object v;
            var found = TryGet(dict, key, out v);
            value = v as string;
            return found;
        }

        /// <summary>A new list each time, so editing it leaves the file's data as it was.</summary>
        public static bool TryGetStringList(this Dictionary<string, object> dict, string key, out List<string> value)
        {
            object v;
            var found = TryGet(dict, key, out v);
            value = v is IEnumerable list ? list.Cast<object>().Select(o => o as string).ToList() : null;
            return found;
        }
    }
}
