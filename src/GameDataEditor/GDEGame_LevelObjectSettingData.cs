using System.Collections.Generic;
using System;





namespace GameDataEditor {
    /// <summary>
    /// Record pairing a condition and an action with a script for a level object. Each setter
    /// persists its change immediately under _key.
    /// </summary>
    public class GDEGame_LevelObjectSettingData : IGDEData {
        
        private string _condition;
        private string _action;
        private string _script;
        
        
        //Get and cache all the custom keys
        static string conditionKey = "condition";
        /// <summary>
        /// These are the stored field names. Renaming one leaves earlier saved values unreachable.
        /// </summary>
        static string actionKey = "action";
        static string scriptKey = "script";
        /// <summary>
        /// This is the constructor that GDE uses internally
        /// when creating new items from the Unity Editor.
        /// </summary>
        /// <param name="key">Key.</param>
        public GDEGame_LevelObjectSettingData( string key ) : base ( key ) {
            // Registers the item with its schema before any values are stored.
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }
        /// <summary>
        /// Gets or sets the string value of condition
        /// </summary>
        public string condition {
            get {
                return _condition;
            }
            set {
                // Equal values, including null over null, return without touching the store.
                if (_condition == value) {
                    return;
                }
                _condition = value;
                GDEDataManager.SetString( _key, conditionKey, _condition);
            }
        }
        /// <summary>
        /// Gets or sets the string value of action
        /// </summary>
        public string action {
            get {
                return _action;
            }
            set {
                if (_action == value) {
                    return;
                }
                _action = value;
                GDEDataManager.SetString( _key, actionKey, _action);
            }
        }
        /// <summary>
        /// Gets or sets the string value of script
        /// </summary>
        public string script {
            get {
                return _script;
            }
            set {
                if (_script == value) {
                    return;
                }
                _script = value;
                GDEDataManager.SetString( _key, scriptKey, _script);
            }
        }
        /// <summary>
        /// Serializes the cache to dictionary.
        /// </summary>
        ///<returns>
        /// Dictionary representation of cache
        /// </returns>
        public override Dictionary<string, object> SaveToDict () {
            Dictionary<string,object> dict = new Dictionary<string,object> ();
            // The schema tag has to match the stored schema name for the dictionary to load back
            // as this type.
            dict.Add( "_gdeSchema", "Game_LevelObjectSetting");
            dict.Merge( true,
                this.condition.ToGDEDict( conditionKey )
            );
            dict.Merge( true,
                this.action.ToGDEDict( actionKey )
            );
            dict.Merge( true,
                this.script.ToGDEDict( scriptKey )
            );
            return dict;
        }
        /// <summary>
        /// Nothing to rebuild, since there are no nested custom items.
        /// </summary>
        public override void UpdateCustomItems( bool rebuildKeyList ) {
        }
        /// <summary>
        /// Loads the cache from dictionary.
        /// </summary>
        ///<param name="dataKey">
        /// Cache key name.
        ///</param>
        ///<param name="dict">
        /// Dictionary that will be used to populate properties.
        ///</param>
        public override void LoadFromDict (string dataKey, Dictionary<string, object> dict) {
            // Set first, because LoadFromSavedData reads under _key.
            _key = dataKey;
            //If the dictionary is null we will load from saved data
            if (dict == null) {
                LoadFromSavedData(dataKey);
                return;
            }
            //Fill properties from the dictionary
            dict.TryGetString( conditionKey, out _condition);
            dict.TryGetString( actionKey, out _action);
            dict.TryGetString( scriptKey, out _script);
            // Saved values must override the dictionary values, so this call stays after the
            // dictionary reads.
            LoadFromSavedData(dataKey);
        }
        /// <summary>
        /// Populate properties from the saved data.
        /// </summary>
        ///<param name="dataKey">
        /// Key to be used when finding this cache in saved data.
        ///</param>
        public override void LoadFromSavedData (string dataKey) {
            _key = dataKey;
            //Fill properties from saved data
            _condition = GDEDataManager.GetString ( _key, conditionKey, _condition);
            _action = GDEDataManager.GetString ( _key, actionKey, _action);
            _script = GDEDataManager.GetString ( _key, scriptKey, _script);
        }
        /// <summary>
        /// The copy gets its own Guid key and store entry. Null values are skipped by the setters
        /// and never written.
        /// </summary>
        public GDEGame_LevelObjectSettingData ShallowClone() {
            string NewKey = Guid.NewGuid().ToString();
            GDEGame_LevelObjectSettingData clone = new GDEGame_LevelObjectSettingData(NewKey);
            clone.condition = this.condition;
            clone.action = this.action;
            clone.script = this.script;
            return clone;
        }
        
        public GDEGame_LevelObjectSettingData DeepClone() {
            return ShallowClone();
        }
        /// <summary>
        /// Resets condition value to default.
        /// </summary>
        public void Reset_condition() {
            // Resets in the store, then reads the value back so the cached field is not stale.
            GDEDataManager.ResetToDefault (_key, conditionKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( conditionKey, out _condition);
        }
        /// <summary>
        /// Resets action value to default.
        /// </summary>
        public void Reset_action() {
            GDEDataManager.ResetToDefault (_key, actionKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( actionKey, out _action);
        }
        /// <summary>
        /// Resets script value to default.
        /// </summary>
        public void Reset_script() {
            GDEDataManager.ResetToDefault (_key, scriptKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( scriptKey, out _script);
        }
        /// <summary>
        /// Resets all values to default.
        /// </summary>
        public void ResetAll() {
            // Resets each key, then reloads all fields at once through LoadFromDict.
            GDEDataManager.ResetToDefault (_key, conditionKey);
            GDEDataManager.ResetToDefault (_key, actionKey);
            GDEDataManager.ResetToDefault (_key, scriptKey);
            GDEDataManager.Get(_key, out var dict);
            LoadFromDict(_key, dict);
        }

    }
}
