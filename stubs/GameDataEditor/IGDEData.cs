// Stand-in for the Game Data Editor runtime's record base: holds the item key and loads the item
// (file data, then saved data over it) through the record's own LoadFromDict when constructed.
using System.Collections.Generic;

namespace GameDataEditor
{
    public abstract class IGDEData
    {
        protected string _key;
        public string Key { get { return _key; } }

        public IGDEData(string key)
        {
            _key = key;
            Dictionary<string, object> dict;
            GDEDataManager.Get(key, out dict);
            LoadFromDict(key, dict);
        }

        /// <summary>The schema as the record's "_gdeSchema" tag names it.</summary>
        public string SchemaName() { return SaveToDict()["_gdeSchema"] as string; }

        public abstract Dictionary<string, object> SaveToDict();
        public abstract void UpdateCustomItems(bool rebuildKeyList);
        public abstract void LoadFromDict(string dataKey, Dictionary<string, object> dict);
        public abstract void LoadFromSavedData(string dataKey);
    }
}
