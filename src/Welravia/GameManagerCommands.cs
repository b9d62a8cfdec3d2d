/*
 * Defines the messages exchanged with the game manager. The commands ask it to change or restore
 * the status, move between scenes, load, save or reset data, queue an action for Normal, or drop
 * an object from a collection; the events and the reset notice are what it publishes afterwards.
 * Each is a struct whose fields sit behind plain properties and which writes itself as a flat JSON
 * object through uFrame.Json. Enums go into JSON as their integer values, and Deserialize
 * overwrites only the properties whose keys are present.
 */
using uFrame.Kernel;
using uFrame.MVVM;

namespace Welravia
{
    /// <summary>
    /// Asks the game manager to change the status; the status before is remembered.
    /// </summary>
    public partial struct GameStatusChangeCommand : IJSonSerializable
    {
        /// <summary>
        /// GameManagerController's handler reads only NextStatus. It pushes the current status
        /// before switching, and that pushed status is what a later
        /// GameStatusChangeToPrevStatusCommand returns to.
        /// </summary>
        private GameStatus _NextStatus;
        private PopupType _NextPopupType;

        public GameStatus NextStatus
        {
            get
            {
                return _NextStatus;
            }
            set
            {
                _NextStatus = value;
            }
        }

        public PopupType NextPopupType
        {
            get
            {
                return _NextPopupType;
            }
            set
            {
                _NextPopupType = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            // Stored as integers, so reordering the members of GameStatus or PopupType changes the
            // meaning of JSON written earlier.
            jSONClass.Add("NextStatus", new uFrame.Json.JSONData((int)NextStatus));
            jSONClass.Add("NextPopupType", new uFrame.Json.JSONData((int)NextPopupType));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // Each key is checked before it is read. JSON holding only NextStatus leaves
            // NextPopupType as it was, which on a fresh struct is its default.
            if (jSONObject["NextStatus"] != null)
                NextStatus = (GameStatus)jSONObject["NextStatus"].AsInt;
            if (jSONObject["NextPopupType"] != null)
                NextPopupType = (PopupType)jSONObject["NextPopupType"].AsInt;
        }
    }

    /// <summary>
    /// Asks the game manager to go back to the status before the last change.
    /// </summary>
    public partial struct GameStatusChangeToPrevStatusCommand : IJSonSerializable
    {
        /// <summary>
        /// Only written to the log when there is no status to return to; the restored status comes
        /// from the controller's stack, not from this command.
        /// </summary>
        private PopupType _PrevPopupType;

        public PopupType PrevPopupType
        {
            get
            {
                return _PrevPopupType;
            }
            set
            {
                _PrevPopupType = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("PrevPopupType", new uFrame.Json.JSONData((int)PrevPopupType));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["PrevPopupType"] != null)
                PrevPopupType = (PopupType)jSONObject["PrevPopupType"].AsInt;
        }
    }

    /// <summary>
    /// Published after each status change, with the status before.
    /// </summary>
    public partial struct GameStatusChangedEvent : IJSonSerializable
    {
        /// <summary>
        /// Both values are filled in by ChangeStatus, which does not compare them, so the event
        /// goes out even when Status equals PrevStatus.
        /// </summary>
        private GameStatus _Status;
        private GameStatus _PrevStatus;

        public GameStatus Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
            }
        }

        public GameStatus PrevStatus
        {
            get
            {
                return _PrevStatus;
            }
            set
            {
                _PrevStatus = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            // Status is written before PrevStatus, but Deserialize looks each one up by key, so
            // the order does not matter when reading.
            jSONClass.Add("Status", new uFrame.Json.JSONData((int)Status));
            jSONClass.Add("PrevStatus", new uFrame.Json.JSONData((int)PrevStatus));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["Status"] != null)
                Status = (GameStatus)jSONObject["Status"].AsInt;
            if (jSONObject["PrevStatus"] != null)
                PrevStatus = (GameStatus)jSONObject["PrevStatus"].AsInt;
        }
    }

    /// <summary>
    /// Unloads one scene and loads the other with its settings.
    /// </summary>
    public partial struct SceneTransitionCommand : IJSonSerializable
    {
        /// <summary>
        /// May be null or empty; the controller then publishes no unload and only loads.
        /// </summary>
        private string _UnloadSceneName;
        private string _LoadSceneName;
        private LoadingType _LoadingType;
        /// <summary>
        /// Passed to the loading scene and from there to the next scene's load command. Serialize
        /// does not write it, so after a JSON round trip it is null.
        /// </summary>
        private ISceneSettings _SceneSettings;
        private bool _IsFadeOut;

        public string UnloadSceneName
        {
            get
            {
                return _UnloadSceneName;
            }
            set
            {
                _UnloadSceneName = value;
            }
        }

        public string LoadSceneName
        {
            get
            {
                return _LoadSceneName;
            }
            set
            {
                _LoadSceneName = value;
            }
        }

        public LoadingType LoadingType
        {
            get
            {
                return _LoadingType;
            }
            set
            {
                _LoadingType = value;
            }
        }

        public ISceneSettings SceneSettings
        {
            get
            {
                return _SceneSettings;
            }
            set
            {
                _SceneSettings = value;
            }
        }

        public bool IsFadeOut
        {
            get
            {
                return _IsFadeOut;
            }
            set
            {
                _IsFadeOut = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            // Strings and the boolean go in as they are; only LoadingType is turned into an
            // integer.
            jSONClass.Add("UnloadSceneName", new uFrame.Json.JSONData(UnloadSceneName));
            jSONClass.Add("LoadSceneName", new uFrame.Json.JSONData(LoadSceneName));
            jSONClass.Add("LoadingType", new uFrame.Json.JSONData((int)LoadingType));
            jSONClass.Add("IsFadeOut", new uFrame.Json.JSONData(IsFadeOut));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["UnloadSceneName"] != null)
                UnloadSceneName = jSONObject["UnloadSceneName"].AsString;
            if (jSONObject["LoadSceneName"] != null)
                LoadSceneName = jSONObject["LoadSceneName"].AsString;
            if (jSONObject["LoadingType"] != null)
                LoadingType = (LoadingType)jSONObject["LoadingType"].AsInt;
            if (jSONObject["IsFadeOut"] != null)
                IsFadeOut = jSONObject["IsFadeOut"].AsBool;
        }
    }

    /// <summary>
    /// Loads the saved story state.
    /// </summary>
    public partial struct LoadAllDataCommand : IJSonSerializable
    {
        /// <summary>
        /// Carries no data: Serialize gives an empty JSON object and Deserialize ignores its input.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Saves the story state and the game data.
    /// </summary>
    public partial struct SaveAllDataCommand : IJSonSerializable
    {
        /// <summary>
        /// Also without fields. The controller stores the dialogue save data under KEY_DS_DATA and
        /// then saves the game data.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Deletes the saved story state and game data.
    /// </summary>
    public partial struct ResetAllDataCommand : IJSonSerializable
    {
        /// <summary>
        /// Only written to the log by ResetAllData; the reset steps are the same whether it is true
        /// or false.
        /// </summary>
        private bool _DebugMode;

        public bool DebugMode
        {
            get
            {
                return _DebugMode;
            }
            set
            {
                _DebugMode = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("DebugMode", new uFrame.Json.JSONData(DebugMode));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // A missing key keeps DebugMode as it was.
            if (jSONObject["DebugMode"] != null)
                DebugMode = jSONObject["DebugMode"].AsBool;
        }
    }

    /// <summary>
    /// Published after the saved data was deleted.
    /// </summary>
    public partial struct ResetGameDataCommand : IJSonSerializable
    {
        /// <summary>
        /// Empty like the data commands; the controller publishes it as the last step of
        /// ResetAllData.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Published after the saved story state was loaded.
    /// </summary>
    public partial struct LoadGameDataEvent : IJSonSerializable
    {
        /// <summary>
        /// LoadAllData sets Completed in every case, including when no saved story state was found.
        /// </summary>
        private LoadGameDataEventState _State;

        public LoadGameDataEventState State
        {
            get
            {
                return _State;
            }
            set
            {
                _State = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("State", new uFrame.Json.JSONData((int)State));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // A number outside LoadGameDataEventState still casts without error, since C# enum
            // casts do not check the range.
            if (jSONObject["State"] != null)
                State = (LoadGameDataEventState)jSONObject["State"].AsInt;
        }
    }

    /// <summary>
    /// Queues an action to run when the status next becomes Normal.
    /// </summary>
    public partial struct AddActionToNormalStatusActionCommand : IJSonSerializable
    {
        /// <summary>
        /// Holds the action to run and its type for the log. Serialize writes no field and
        /// Deserialize reads none, so this info is not part of the JSON.
        /// </summary>
        private NormalStatusActionInfo _NormalStatusActionInfo;

        public NormalStatusActionInfo NormalStatusActionInfo
        {
            get
            {
                return _NormalStatusActionInfo;
            }
            set
            {
                _NormalStatusActionInfo = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Removes an object from one of the game manager's collections.
    /// </summary>
    public partial struct RemoveItemInGameManagerCollectionCommand : IJSonSerializable
    {
        /// <summary>
        /// Chooses the list: Character means CharacterCollection, and any other value means
        /// ItemCollection.
        /// </summary>
        private CollectionType _CollectionType;
        /// <summary>
        /// Serialize does not write this field, only CollectionType, so a command built by
        /// Deserialize has a null Item.
        /// </summary>
        private UnityEngine.GameObject _Item;

        public CollectionType CollectionType
        {
            get
            {
                return _CollectionType;
            }
            set
            {
                _CollectionType = value;
            }
        }

        public UnityEngine.GameObject Item
        {
            get
            {
                return _Item;
            }
            set
            {
                _Item = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("CollectionType", new uFrame.Json.JSONData((int)CollectionType));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["CollectionType"] != null)
                CollectionType = (CollectionType)jSONObject["CollectionType"].AsInt;
        }
    }
}
