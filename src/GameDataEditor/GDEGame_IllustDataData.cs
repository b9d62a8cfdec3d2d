using System.Collections.Generic;
using System;





namespace GameDataEditor {
    /// <summary>
    /// Record for one unlockable illustration. Every property setter writes through to
    /// GDEDataManager under this item's _key, so the in-memory fields and the store only stay in
    /// step if values change through the setters or through the load and reset methods below.
    /// </summary>
    public class GDEGame_IllustDataData : IGDEData {
        
        private bool _isUnlocked;
        private string _illustID;
        private string _spriteKey;
        private string _thumbnailSpriteKey;
        private string _IllustSoundPlaypoint;
        private string _acquisitionType;
        private string _openConditionEventMainName;
        private string _captionKey;
        
        
        //Get and cache all the custom keys
        static string isUnlockedKey = "isUnlocked";
        /// <summary>
        /// These strings are the field names inside the stored item. Renaming one means values
        /// saved under the old name are no longer found, and loads fall back to whatever the field
        /// already holds.
        /// </summary>
        static string illustIDKey = "illustID";
        static string spriteKeyKey = "spriteKey";
        static string thumbnailSpriteKeyKey = "thumbnailSpriteKey";
        static string IllustSoundPlaypointKey = "IllustSoundPlaypoint";
        static string acquisitionTypeKey = "acquisitionType";
        static string openConditionEventMainNameKey = "openConditionEventMainName";
        static string captionKeyKey = "captionKey";
        /// <summary>
        /// This is the constructor that GDE uses internally
        /// when creating new items from the Unity Editor.
        /// </summary>
        /// <param name="key">Key.</param>
        public GDEGame_IllustDataData( string key ) : base ( key ) {
            // Registers the key under this record's schema so the data manager knows the item
            // exists before any setter writes values for it.
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }
        /// <summary>
        /// Gets or sets the boolean value of isUnlocked
        /// </summary>
        public bool isUnlocked {
            get {
                return _isUnlocked;
            }
            set {
                // An equal value returns early, so the store is not written. This also means that
                // assigning false (the field's starting value) to a fresh item stores nothing.
                if (_isUnlocked == value) {
                    return;
                }
                _isUnlocked = value;
                // Writes only this one field under this item's key. Other items and other fields
                // of this item are left unchanged.
                GDEDataManager.SetBool( _key, isUnlockedKey, _isUnlocked);
            }
        }
        /// <summary>
        /// Gets or sets the string value of illustID
        /// </summary>
        public string illustID {
            get {
                return _illustID;
            }
            set {
                // String equality here compares contents, so assigning an equal but separate
                // string skips the write. Assigning null to a field that is already null also
                // skips it.
                if (_illustID == value) {
                    return;
                }
                _illustID = value;
                GDEDataManager.SetString( _key, illustIDKey, _illustID);
            }
        }
        /// <summary>
        /// Gets or sets the string value of spriteKey
        /// </summary>
        public string spriteKey {
            get {
                return _spriteKey;
            }
            set {
                if (_spriteKey == value) {
                    return;
                }
                _spriteKey = value;
                GDEDataManager.SetString( _key, spriteKeyKey, _spriteKey);
            }
        }
        /// <summary>
        /// Gets or sets the string value of thumbnailSpriteKey
        /// </summary>
        public string thumbnailSpriteKey {
            get {
                return _thumbnailSpriteKey;
            }
            set {
                if (_thumbnailSpriteKey == value) {
                    return;
                }
                _thumbnailSpriteKey = value;
                GDEDataManager.SetString( _key, thumbnailSpriteKeyKey, _thumbnailSpriteKey);
            }
        }
        /// <summary>
        /// Gets or sets the string value of IllustSoundPlaypoint
        /// </summary>
        public string IllustSoundPlaypoint {
            get {
                return _IllustSoundPlaypoint;
            }
            set {
                if (_IllustSoundPlaypoint == value) {
                    return;
                }
                _IllustSoundPlaypoint = value;
                GDEDataManager.SetString( _key, IllustSoundPlaypointKey, _IllustSoundPlaypoint);
            }
        }
        /// <summary>
        /// Gets or sets the string value of acquisitionType
        /// </summary>
        public string acquisitionType {
            get {
                return _acquisitionType;
            }
            set {
                if (_acquisitionType == value) {
                    return;
                }
                _acquisitionType = value;
                GDEDataManager.SetString( _key, acquisitionTypeKey, _acquisitionType);
            }
        }
        /// <summary>
        /// Gets or sets the string value of openConditionEventMainName
        /// </summary>
        public string openConditionEventMainName {
            get {
                return _openConditionEventMainName;
            }
            set {
                if (_openConditionEventMainName == value) {
                    return;
                }
                _openConditionEventMainName = value;
                GDEDataManager.SetString( _key, openConditionEventMainNameKey, _openConditionEventMainName);
            }
        }
        /// <summary>
        /// Gets or sets the string value of captionKey
        /// </summary>
        public string captionKey {
            get {
                return _captionKey;
            }
            set {
                if (_captionKey == value) {
                    return;
                }
                _captionKey = value;
                GDEDataManager.SetString( _key, captionKeyKey, _captionKey);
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
            // The schema tag must match the name this schema is stored under. A record exported
            // with a different tag would be read back as another type.
            dict.Add( "_gdeSchema", "Game_IllustData");
            // Each field goes in as its own entry keyed by the static key names. Passing true to
            // Merge lets a later entry replace an earlier one with the same key.
            dict.Merge( true,
                this.isUnlocked.ToGDEDict( isUnlockedKey )
            );
            dict.Merge( true,
                this.illustID.ToGDEDict( illustIDKey )
            );
            dict.Merge( true,
                this.spriteKey.ToGDEDict( spriteKeyKey )
            );
            dict.Merge( true,
                this.thumbnailSpriteKey.ToGDEDict( thumbnailSpriteKeyKey )
            );
            dict.Merge( true,
                this.IllustSoundPlaypoint.ToGDEDict( IllustSoundPlaypointKey )
            );
            dict.Merge( true,
                this.acquisitionType.ToGDEDict( acquisitionTypeKey )
            );
            dict.Merge( true,
                this.openConditionEventMainName.ToGDEDict( openConditionEventMainNameKey )
            );
            dict.Merge( true,
                this.captionKey.ToGDEDict( captionKeyKey )
            );
            return dict;
        }
        /// <summary>
        /// Left empty because this schema holds only plain bool and string fields, with no nested
        /// custom items to rebuild.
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
            // The key is set before either branch so that the load that follows reads the store
            // under the right item.
            _key = dataKey;
            //If the dictionary is null we will load from saved data
            if (dict == null) {
                // With no dictionary, the current field values act as the fallbacks for any value
                // missing from saved data.
                LoadFromSavedData(dataKey);
                return;
            }
            //Fill properties from the dictionary
            dict.TryGetBool( isUnlockedKey, out _isUnlocked);
            dict.TryGetString( illustIDKey, out _illustID);
            dict.TryGetString( spriteKeyKey, out _spriteKey);
            dict.TryGetString( thumbnailSpriteKeyKey, out _thumbnailSpriteKey);
            dict.TryGetString( IllustSoundPlaypointKey, out _IllustSoundPlaypoint);
            dict.TryGetString( acquisitionTypeKey, out _acquisitionType);
            dict.TryGetString( openConditionEventMainNameKey, out _openConditionEventMainName);
            dict.TryGetString( captionKeyKey, out _captionKey);
            // This must run after the dictionary reads. Saved values win over dictionary values,
            // and the dictionary values are used only where nothing is saved. Reversing the order
            // would discard the player's saved state.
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
            _isUnlocked = GDEDataManager.GetBool ( _key, isUnlockedKey, _isUnlocked);
            _illustID = GDEDataManager.GetString ( _key, illustIDKey, _illustID);
            _spriteKey = GDEDataManager.GetString ( _key, spriteKeyKey, _spriteKey);
            _thumbnailSpriteKey = GDEDataManager.GetString ( _key, thumbnailSpriteKeyKey, _thumbnailSpriteKey);
            _IllustSoundPlaypoint = GDEDataManager.GetString ( _key, IllustSoundPlaypointKey, _IllustSoundPlaypoint);
            _acquisitionType = GDEDataManager.GetString ( _key, acquisitionTypeKey, _acquisitionType);
            _openConditionEventMainName = GDEDataManager.GetString ( _key, openConditionEventMainNameKey, _openConditionEventMainName);
            _captionKey = GDEDataManager.GetString ( _key, captionKeyKey, _captionKey);
        }
        /// <summary>
        /// The copy gets a fresh Guid key, so it is a separate stored item and writing to it never
        /// touches the source. Because values are copied through the setters, only those that
        /// differ from the clone's starting values (false and null) get written to the store.
        /// </summary>
        public GDEGame_IllustDataData ShallowClone() {
            string NewKey = Guid.NewGuid().ToString();
            GDEGame_IllustDataData clone = new GDEGame_IllustDataData(NewKey);
            clone.isUnlocked = this.isUnlocked;
            clone.illustID = this.illustID;
            clone.spriteKey = this.spriteKey;
            clone.thumbnailSpriteKey = this.thumbnailSpriteKey;
            clone.IllustSoundPlaypoint = this.IllustSoundPlaypoint;
            clone.acquisitionType = this.acquisitionType;
            clone.openConditionEventMainName = this.openConditionEventMainName;
            clone.captionKey = this.captionKey;
            return clone;
        }
        
        /// <summary>
        /// All fields are plain values with no nested items, so a deep copy needs nothing beyond
        /// the shallow one.
        /// </summary>
        public GDEGame_IllustDataData DeepClone() {
            return ShallowClone();
        }
        /// <summary>
        /// Resets isUnlocked value to default.
        /// </summary>
        public void Reset_isUnlocked() {
            // Resets the stored value first, then reads the item back so the cached field matches
            // the store. Skipping the read-back would leave the old value in the field.
            GDEDataManager.ResetToDefault (_key, isUnlockedKey);
            GDEDataManager.Get(_key, out var dict);
            // The field is updated only if the key is present in the dictionary that was read
            // back.
            dict.TryGetBool( isUnlockedKey, out _isUnlocked);
        }
        /// <summary>
        /// Resets illustID value to default.
        /// </summary>
        public void Reset_illustID() {
            GDEDataManager.ResetToDefault (_key, illustIDKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( illustIDKey, out _illustID);
        }
        /// <summary>
        /// Resets spriteKey value to default.
        /// </summary>
        public void Reset_spriteKey() {
            GDEDataManager.ResetToDefault (_key, spriteKeyKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( spriteKeyKey, out _spriteKey);
        }
        /// <summary>
        /// Resets thumbnailSpriteKey value to default.
        /// </summary>
        public void Reset_thumbnailSpriteKey() {
            GDEDataManager.ResetToDefault (_key, thumbnailSpriteKeyKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( thumbnailSpriteKeyKey, out _thumbnailSpriteKey);
        }
        /// <summary>
        /// Resets IllustSoundPlaypoint value to default.
        /// </summary>
        public void Reset_IllustSoundPlaypoint() {
            GDEDataManager.ResetToDefault (_key, IllustSoundPlaypointKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( IllustSoundPlaypointKey, out _IllustSoundPlaypoint);
        }
        /// <summary>
        /// Resets acquisitionType value to default.
        /// </summary>
        public void Reset_acquisitionType() {
            GDEDataManager.ResetToDefault (_key, acquisitionTypeKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( acquisitionTypeKey, out _acquisitionType);
        }
        /// <summary>
        /// Resets openConditionEventMainName value to default.
        /// </summary>
        public void Reset_openConditionEventMainName() {
            GDEDataManager.ResetToDefault (_key, openConditionEventMainNameKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( openConditionEventMainNameKey, out _openConditionEventMainName);
        }
        /// <summary>
        /// Resets captionKey value to default.
        /// </summary>
        public void Reset_captionKey() {
            GDEDataManager.ResetToDefault (_key, captionKeyKey);
            GDEDataManager.Get(_key, out var dict);
            dict.TryGetString( captionKeyKey, out _captionKey);
        }
        /// <summary>
        /// Resets all values to default.
        /// </summary>
        public void ResetAll() {
            // Every key is reset before the single reload. The reload passes through LoadFromDict,
            // so saved-data reads are applied on top of the freshly reset dictionary.
            GDEDataManager.ResetToDefault (_key, illustIDKey);
            GDEDataManager.ResetToDefault (_key, spriteKeyKey);
            GDEDataManager.ResetToDefault (_key, thumbnailSpriteKeyKey);
            GDEDataManager.ResetToDefault (_key, IllustSoundPlaypointKey);
            GDEDataManager.ResetToDefault (_key, isUnlockedKey);
            GDEDataManager.ResetToDefault (_key, acquisitionTypeKey);
            GDEDataManager.ResetToDefault (_key, openConditionEventMainNameKey);
            GDEDataManager.ResetToDefault (_key, captionKeyKey);
            GDEDataManager.Get(_key, out var dict);
            LoadFromDict(_key, dict);
        }

    }
}
