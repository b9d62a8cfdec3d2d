/*
 * Defines the small value messages that the menu, music, tutorial and message screens exchange,
 * plus the enums some of them carry. Each struct implements IJSonSerializable by hand. Serialize
 * builds a uFrame JSON object with one entry per field, writing enums as their integer value.
 * Deserialize parses the string and copies back only the keys it finds. Structs with no fields
 * write an empty object and ignore their input, so they carry meaning by their type alone. The
 * quest popup's info and callback are never written, so they exist only while the command is
 * passed in memory.
 */
using uFrame.MVVM;

namespace Welravia
{
    /// <summary>
    /// The layer of the music a command is about.
    /// </summary>
    public enum SoundLayer
    {
        /// <summary>
        /// Menu is the first member and so has the value 0. That integer, not the name, is what
        /// ClearMusicCommand writes to JSON.
        /// </summary>
        Menu,
    }

    /// <summary>
    /// Which tutorial pages to open.
    /// </summary>
    public enum TutorialOpenType
    {
        /// <summary>
        /// All has the value 0, the number OpenTutorialCommand stores in its JSON.
        /// </summary>
        All,
    }

    /// <summary>
    /// What the debug screens changed: an event's state or a variable.
    /// </summary>
    public enum EventConditionType
    {
        /// <summary>
        /// Values follow declaration order, so Event is 0 and Variable is 1. Inserting a member
        /// before one of them shifts its number.
        /// </summary>
        Event,
        Variable,
    }

    /// <summary>
    /// Stops the music of the layer.
    /// </summary>
    public partial struct ClearMusicCommand : IJSonSerializable
    {
        /// <summary>
        /// Backing field. A default-constructed command holds 0 here, which is SoundLayer.Menu.
        /// </summary>
        private SoundLayer _SoundLayer;

        public SoundLayer SoundLayer
        {
            get
            {
                return _SoundLayer;
            }
            set
            {
                _SoundLayer = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            // The enum is stored as its integer, so Menu becomes 0. Readers must cast it back, as
            // Deserialize does.
            jSONClass.Add("SoundLayer", new uFrame.Json.JSONData((int)SoundLayer));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // A missing key leaves SoundLayer as it was. Any integer found is cast without a range
            // check, so a number with no declared member is stored as is.
            if (jSONObject["SoundLayer"] != null)
                SoundLayer = (SoundLayer)jSONObject["SoundLayer"].AsInt;
        }
    }

    /// <summary>
    /// Asks for the music of the place the game goes to, fading the old out and the new in.
    /// </summary>
    public partial struct RefreshMusicCommand : IJSonSerializable
    {
        private float _FadeOutTime;
        private float _FadeInTime;

        /// <summary>
        /// Sets both fade times at once, since a struct constructor must assign every field. By
        /// contrast, default(RefreshMusicCommand) leaves both times at 0.
        /// </summary>
        public RefreshMusicCommand(float fadeOutTime, float fadeInTime)
        {
            _FadeOutTime = fadeOutTime;
            _FadeInTime = fadeInTime;
        }

        public float FadeOutTime
        {
            get
            {
                return _FadeOutTime;
            }
            set
            {
                _FadeOutTime = value;
            }
        }

        public float FadeInTime
        {
            get
            {
                return _FadeInTime;
            }
            set
            {
                _FadeInTime = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            // Both times are written as floats under their property names, the same keys
            // Deserialize reads back.
            jSONClass.Add("FadeOutTime", new uFrame.Json.JSONData(FadeOutTime));
            jSONClass.Add("FadeInTime", new uFrame.Json.JSONData(FadeInTime));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // Each key is checked on its own. JSON holding only "FadeInTime" updates that time and
            // keeps the current fade-out time.
            if (jSONObject["FadeOutTime"] != null)
                FadeOutTime = jSONObject["FadeOutTime"].AsFloat;
            if (jSONObject["FadeInTime"] != null)
                FadeInTime = jSONObject["FadeInTime"].AsFloat;
        }
    }

    /// <summary>
    /// Stops the music of every layer.
    /// </summary>
    public partial struct ClearAllMusicCommand : IJSonSerializable
    {
        public string Serialize()
        {
            // With no fields, the output is just an empty JSON object.
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        /// <summary>
        /// Nothing is parsed, so any string, even one that is not JSON, is accepted and ignored.
        /// </summary>
        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Opens the language picker.
    /// </summary>
    public partial struct OpenLanguageUICommand : IJSonSerializable
    {
        /// <summary>
        /// Like the other field-less commands, it writes an empty object and its Deserialize reads
        /// nothing.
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
    /// Opens the cloud save screen.
    /// </summary>
    public partial struct OpenCloudServiceUICommand : IJSonSerializable
    {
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
    /// Shows a message on the message layer.
    /// </summary>
    public partial struct ShowSystemMessageCommand : IJSonSerializable
    {
        /// <summary>
        /// The text to show. It is null on a default-constructed command.
        /// </summary>
        private string _Message;

        public string Message
        {
            get
            {
                return _Message;
            }
            set
            {
                _Message = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("Message", new uFrame.Json.JSONData(Message));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // A missing "Message" key keeps the current text rather than clearing it.
            if (jSONObject["Message"] != null)
                Message = jSONObject["Message"].AsString;
        }
    }

    /// <summary>
    /// Opens the tutorial pages of the kind.
    /// </summary>
    public partial struct OpenTutorialCommand : IJSonSerializable
    {
        private TutorialOpenType _TutorialOpenType;

        public TutorialOpenType TutorialOpenType
        {
            get
            {
                return _TutorialOpenType;
            }
            set
            {
                _TutorialOpenType = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            // Stored as the enum's integer, so All is written as 0.
            jSONClass.Add("TutorialOpenType", new uFrame.Json.JSONData((int)TutorialOpenType));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // The integer is cast back without checking that it names a declared member.
            if (jSONObject["TutorialOpenType"] != null)
                TutorialOpenType = (TutorialOpenType)jSONObject["TutorialOpenType"].AsInt;
        }
    }

    /// <summary>
    /// Published after the player picked another language, with its code.
    /// </summary>
    public partial struct LanguageChangedEvent : IJSonSerializable
    {
        /// <summary>
        /// Holds the language code. It is written and read under the key "Language".
        /// </summary>
        private string _Language;

        public string Language
        {
            get
            {
                return _Language;
            }
            set
            {
                _Language = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("Language", new uFrame.Json.JSONData(Language));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // When the key is absent, the previous language string stays.
            if (jSONObject["Language"] != null)
                Language = jSONObject["Language"].AsString;
        }
    }

    /// <summary>
    /// Shows the quest popup for the quest; the book button runs the callback.
    /// </summary>
    public partial struct ShowQuestPopupUICommand : IJSonSerializable
    {
        /// <summary>
        /// The quest info and callback travel only in memory, because Serialize and Deserialize
        /// below never touch them.
        /// </summary>
        private EventDetailInfo _QuestInfo;
        /// <summary>
        /// A delegate has no JSON form. A default-constructed command holds null here.
        /// </summary>
        private UnityEngine.Events.UnityAction _OkCallback;

        public EventDetailInfo QuestInfo
        {
            get
            {
                return _QuestInfo;
            }
            set
            {
                _QuestInfo = value;
            }
        }

        public UnityEngine.Events.UnityAction OkCallback
        {
            get
            {
                return _OkCallback;
            }
            set
            {
                _OkCallback = value;
            }
        }

        /// <summary>
        /// Writes an empty object even though the struct has fields. A round trip through JSON
        /// therefore yields a command with default quest info and a null callback.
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
    /// Plays a UI sound effect by its name.
    /// </summary>
    public partial struct PlayUIEffectSoundCommand : IJSonSerializable
    {
        private string _SoundName;

        public string SoundName
        {
            get
            {
                return _SoundName;
            }
            set
            {
                _SoundName = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            // The sound is named by a string, which goes to JSON unchanged under "SoundName".
            jSONClass.Add("SoundName", new uFrame.Json.JSONData(SoundName));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // An absent key keeps the current sound name.
            if (jSONObject["SoundName"] != null)
                SoundName = jSONObject["SoundName"].AsString;
        }
    }

    /// <summary>
    /// Shows the hint board.
    /// </summary>
    public partial struct ShowHintUICommand : IJSonSerializable
    {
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
    /// Published when the story's time moves on.
    /// </summary>
    public partial struct TimeShiftEvent : IJSonSerializable
    {
        public string Serialize()
        {
            // An empty object is written, so subscribers learn nothing about how far time moved.
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Published when the chapter title direction is over.
    /// </summary>
    public partial struct ChapterDirectionEndEvent : IJSonSerializable
    {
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
    /// Ends the ending direction.
    /// </summary>
    public partial struct FinishEndingDirectionCommand : IJSonSerializable
    {
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        /// <summary>
        /// Deserialize ignores its argument entirely, as the other field-less messages do.
        /// </summary>
        public void Deserialize(string json)
        {
        }
    }
}
