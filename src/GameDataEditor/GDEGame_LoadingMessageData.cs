using System.Collections.Generic;
using System;





namespace GameDataEditor {
    /// <summary>
    /// Record for a loading-screen message shown under a condition held as a string. Setters
    /// persist each change immediately under _key.
    /// </summary>
    public class GDEGame_LoadingMessageData : IGDEData {
        
        private string _luaCondition;
        private string _LoadingMessage;
        
        
        //Get and cache all the custom keys
        static string luaConditionKey = "luaCondition";
        /// <summary>
        /// These are the stored field names. Changing one makes previously saved values
        /// unreachable.
        /// </summary>
        static string LoadingMessageKey = "LoadingMessage";
        /// <summary>
        /// This is the constructor that GDE uses internally
        /// when creating new items from the Unity Editor.
        /// </summary>
        /// <param name="key">Key.</param>
        public GDEGame_LoadingMessageData( string key ) : base ( key ) {
            // Registers the key with this schema before anything is written under it.
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }
        /// <summary>
        /// Gets or sets the string value of luaCondition
        /// </summary>
        public string luaCondition {
            get {
                return _luaCondition;
            }
            set {
                // An unchanged value skips the store write.
                if (_luaCondition == value) {
                    return;
                }
                _luaCondition = value;
                GDEDataManager.SetString( _key, luaConditionKey, _luaCondition);
            }
        }
        /// <summary>
        /// Gets or sets the string value of LoadingMessage
        /// </summary>
        public string LoadingMessage {
            get {
                return _LoadingMessage;
            }
            set {
                if (_LoadingMessage == value) {
                    return;
                }
                _LoadingMessage = value;
                GDEDataManager.SetString( _key, LoadingMessageKey, _LoadingMessage);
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
            // The tag must match the stored schema name so the record loads back as this type.
            dict.Add( "_gdeSchema", "Game_LoadingMessage");
            dict.Merge( true,
                this.luaCondition.ToGDEDict( luaConditionKey )
            );
            dict.Merge( true,
                this.LoadingMessage.ToGDEDict( LoadingMessageKey )
            );
            return dict;
        }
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
            _key = dataKey;
            //If the dictionary is null we will load from saved data
            if (dict == null) {
                LoadFromSavedData(dataKey);
                return;
            }
            //Fill properties from the dictionary
            dict.TryGetString( luaConditionKey, out _luaCondition);
            dict.TryGetString( LoadingMessageKey, out _LoadingMessage);
            // This stays last so the player's saved state wins over the dictionary.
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
            _luaCondition = GDEDataManager.GetString ( _key, luaConditionKey, _luaCondition);
            _LoadingMessage = GDEDataManager.GetString ( _key, LoadingMessageKey, _LoadingMessage);
        }
        /// <summary>
        /// A fresh Guid key makes the copy a separate stored item. Null fields are not written.
        /// </summary>
        public GDEGame_LoadingMessageData ShallowClone() {
            string NewKey = Guid.NewGuid().ToString();
            GDEGame_LoadingMessageData clone = new GDEGame_LoadingMessageData(NewKey);
            clone.luaCondition = this.luaCondition;
            clone.LoadingMessage = this.LoadingMessage;
            return clone;
        }
        
        public GDEGame_LoadingMessageData DeepClone() {
            return ShallowClone();
        }
        /// <summary>
        /// Resets luaCondition value to default.
        /// </summary>
        public void Reset_luaCondition() {
            // Resets the stored value, then re-reads it so the field matches the store.
            GDEDataManager.ResetToDefault (_key, luaConditionKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( luaConditionKey, out _luaCondition);
        }
        /// <summary>
        /// Resets LoadingMessage value to default.
        /// </summary>
        public void Reset_LoadingMessage() {
            GDEDataManager.ResetToDefault (_key, LoadingMessageKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( LoadingMessageKey, out _LoadingMessage);
        }
        /// <summary>
        /// Resets all values to default.
        /// </summary>
        public void ResetAll() {
            // Both keys are reset before a single reload through LoadFromDict.
            GDEDataManager.ResetToDefault (_key, luaConditionKey);
            GDEDataManager.ResetToDefault (_key, LoadingMessageKey);
            GDEDataManager.Get(_key, out var dict);
            LoadFromDict(_key, dict);
        }

    }
}
