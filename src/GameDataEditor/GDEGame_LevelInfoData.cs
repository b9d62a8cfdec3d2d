using System.Collections.Generic;
using System;





namespace GameDataEditor {
    /// <summary>
    /// Record for one level: its name, its background, and a default play point with an alternate
    /// point and the condition that goes with it. Setters write each change straight through to the
    /// store under _key.
    /// </summary>
    public class GDEGame_LevelInfoData : IGDEData {
        
        private string _levelName;
        private string _backgroundImage;
        private string _defaultPlayPoint;
        private string _alterPlayPoint;
        private string _alterPlayCondition;
        
        
        //Get and cache all the custom keys
        static string levelNameKey = "levelName";
        /// <summary>
        /// These strings are the stored field names. Changing one orphans values already saved
        /// under the old name.
        /// </summary>
        static string backgroundImageKey = "backgroundImage";
        static string defaultPlayPointKey = "defaultPlayPoint";
        static string alterPlayPointKey = "alterPlayPoint";
        static string alterPlayConditionKey = "alterPlayCondition";
        /// <summary>
        /// This is the constructor that GDE uses internally
        /// when creating new items from the Unity Editor.
        /// </summary>
        /// <param name="key">Key.</param>
        public GDEGame_LevelInfoData( string key ) : base ( key ) {
            // Registers this key under the schema before any field is written for it.
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }
        /// <summary>
        /// Gets or sets the string value of levelName
        /// </summary>
        public string levelName {
            get {
                return _levelName;
            }
            set {
                // An unchanged value, including null assigned over null, skips the store write
                // entirely.
                if (_levelName == value) {
                    return;
                }
                _levelName = value;
                // Only this field of this item is written to the store.
                GDEDataManager.SetString( _key, levelNameKey, _levelName);
            }
        }
        /// <summary>
        /// Gets or sets the string value of backgroundImage
        /// </summary>
        public string backgroundImage {
            get {
                return _backgroundImage;
            }
            set {
                if (_backgroundImage == value) {
                    return;
                }
                _backgroundImage = value;
                GDEDataManager.SetString( _key, backgroundImageKey, _backgroundImage);
            }
        }
        /// <summary>
        /// Gets or sets the string value of defaultPlayPoint
        /// </summary>
        public string defaultPlayPoint {
            get {
                return _defaultPlayPoint;
            }
            set {
                if (_defaultPlayPoint == value) {
                    return;
                }
                _defaultPlayPoint = value;
                GDEDataManager.SetString( _key, defaultPlayPointKey, _defaultPlayPoint);
            }
        }
        /// <summary>
        /// Gets or sets the string value of alterPlayPoint
        /// </summary>
        public string alterPlayPoint {
            get {
                return _alterPlayPoint;
            }
            set {
                if (_alterPlayPoint == value) {
                    return;
                }
                _alterPlayPoint = value;
                GDEDataManager.SetString( _key, alterPlayPointKey, _alterPlayPoint);
            }
        }
        /// <summary>
        /// Gets or sets the string value of alterPlayCondition
        /// </summary>
        public string alterPlayCondition {
            get {
                return _alterPlayCondition;
            }
            set {
                if (_alterPlayCondition == value) {
                    return;
                }
                _alterPlayCondition = value;
                GDEDataManager.SetString( _key, alterPlayConditionKey, _alterPlayCondition);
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
            // This tag identifies the schema when the dictionary is read back. It has to match the
            // stored schema name.
            dict.Add( "_gdeSchema", "Game_LevelInfo");
            // Each Merge adds one keyed entry. With true, a repeated key would replace the earlier
            // entry.
            dict.Merge( true,
                this.levelName.ToGDEDict( levelNameKey )
            );
            dict.Merge( true,
                this.backgroundImage.ToGDEDict( backgroundImageKey )
            );
            dict.Merge( true,
                this.defaultPlayPoint.ToGDEDict( defaultPlayPointKey )
            );
            dict.Merge( true,
                this.alterPlayPoint.ToGDEDict( alterPlayPointKey )
            );
            dict.Merge( true,
                this.alterPlayCondition.ToGDEDict( alterPlayConditionKey )
            );
            return dict;
        }
        /// <summary>
        /// Empty because there are only string fields and no nested custom items.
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
            // The key has to be in place before the saved-data pass reads under it.
            _key = dataKey;
            //If the dictionary is null we will load from saved data
            if (dict == null) {
                // A null dictionary means only saved data is used, with the current fields as
                // fallbacks.
                LoadFromSavedData(dataKey);
                return;
            }
            //Fill properties from the dictionary
            dict.TryGetString( levelNameKey, out _levelName);
            dict.TryGetString( backgroundImageKey, out _backgroundImage);
            dict.TryGetString( defaultPlayPointKey, out _defaultPlayPoint);
            dict.TryGetString( alterPlayPointKey, out _alterPlayPoint);
            dict.TryGetString( alterPlayConditionKey, out _alterPlayCondition);
            // This runs last so that saved values override the dictionary values. The dictionary
            // values remain only where nothing is saved.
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
            _levelName = GDEDataManager.GetString ( _key, levelNameKey, _levelName);
            _backgroundImage = GDEDataManager.GetString ( _key, backgroundImageKey, _backgroundImage);
            _defaultPlayPoint = GDEDataManager.GetString ( _key, defaultPlayPointKey, _defaultPlayPoint);
            _alterPlayPoint = GDEDataManager.GetString ( _key, alterPlayPointKey, _alterPlayPoint);
            _alterPlayCondition = GDEDataManager.GetString ( _key, alterPlayConditionKey, _alterPlayCondition);
        }
        /// <summary>
        /// The fresh Guid key makes the copy an independent stored item. Null fields are not
        /// written, because the setter sees no change.
        /// </summary>
        public GDEGame_LevelInfoData ShallowClone() {
            string NewKey = Guid.NewGuid().ToString();
            GDEGame_LevelInfoData clone = new GDEGame_LevelInfoData(NewKey);
            clone.levelName = this.levelName;
            clone.backgroundImage = this.backgroundImage;
            clone.defaultPlayPoint = this.defaultPlayPoint;
            clone.alterPlayPoint = this.alterPlayPoint;
            clone.alterPlayCondition = this.alterPlayCondition;
            return clone;
        }
        
        /// <summary>
        /// String fields only, so the shallow copy already copies everything.
        /// </summary>
        public GDEGame_LevelInfoData DeepClone() {
            return ShallowClone();
        }
        /// <summary>
        /// Resets levelName value to default.
        /// </summary>
        public void Reset_levelName() {
            // The stored value is reset, then the field is refreshed from the store so the two
            // agree.
            GDEDataManager.ResetToDefault (_key, levelNameKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( levelNameKey, out _levelName);
        }
        /// <summary>
        /// Resets backgroundImage value to default.
        /// </summary>
        public void Reset_backgroundImage() {
            GDEDataManager.ResetToDefault (_key, backgroundImageKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( backgroundImageKey, out _backgroundImage);
        }
        /// <summary>
        /// Resets defaultPlayPoint value to default.
        /// </summary>
        public void Reset_defaultPlayPoint() {
            GDEDataManager.ResetToDefault (_key, defaultPlayPointKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( defaultPlayPointKey, out _defaultPlayPoint);
        }
        /// <summary>
        /// Resets alterPlayPoint value to default.
        /// </summary>
        public void Reset_alterPlayPoint() {
            GDEDataManager.ResetToDefault (_key, alterPlayPointKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( alterPlayPointKey, out _alterPlayPoint);
        }
        /// <summary>
        /// Resets alterPlayCondition value to default.
        /// </summary>
        public void Reset_alterPlayCondition() {
            GDEDataManager.ResetToDefault (_key, alterPlayConditionKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( alterPlayConditionKey, out _alterPlayCondition);
        }
        /// <summary>
        /// Resets all values to default.
        /// </summary>
        public void ResetAll() {
            // All five keys are reset, then one reload refreshes every field through LoadFromDict.
            // Saved data is applied over the reset values.
            GDEDataManager.ResetToDefault (_key, levelNameKey);
            GDEDataManager.ResetToDefault (_key, backgroundImageKey);
            GDEDataManager.ResetToDefault (_key, defaultPlayPointKey);
            GDEDataManager.ResetToDefault (_key, alterPlayPointKey);
            GDEDataManager.ResetToDefault (_key, alterPlayConditionKey);
            GDEDataManager.Get(_key, out var dict);
            LoadFromDict(_key, dict);
        }

    }
}
