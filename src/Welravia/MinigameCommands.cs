/*
 * Defines the messages that open, end and report success of minigames, and the request for a
 * password hint popup. StartMinigameCommand carries all the setup a minigame needs and writes each
 * field to JSON, with the category stored as its integer. Its Deserialize copies back only the
 * keys that are present. The end and success messages have no fields and serialize to an empty
 * object. The hint popup request writes its two string keys, while its close callback, a delegate,
 * stays in memory only.
 */
using uFrame.Kernel;
using uFrame.MVVM;

namespace Welravia
{
    /// <summary>
    /// The kinds of minigame a StartMinigameCommand opens.
    /// </summary>
    public enum MinigameCategory
    {
        /// <summary>
        /// Values follow declaration order: Puzzle is 0 and FindPassword is 6. These integers are
        /// what StartMinigameCommand stores.
        /// </summary>
        Puzzle,
        Runaway,
        MakeDrug,
        Chase,
        Touch,
        ReadLetter,
        FindPassword,
    }

    /// <summary>
    /// Opens a minigame: its category and number, its timer, goal and password.
    /// </summary>
    public partial struct StartMinigameCommand : IJSonSerializable
    {
        /// <summary>
        /// On a default-constructed command, all five fields hold their defaults: Puzzle, 0, 0, 0
        /// and null.
        /// </summary>
        private MinigameCategory _MinigameCategory;
        private int _MinigameNumber;
        private float _Timer;
        private int _Goal;
        private string _Password;

        public MinigameCategory MinigameCategory
        {
            get
            {
                return _MinigameCategory;
            }
            set
            {
                _MinigameCategory = value;
            }
        }

        public int MinigameNumber
        {
            get
            {
                return _MinigameNumber;
            }
            set
            {
                _MinigameNumber = value;
            }
        }

        public float Timer
        {
            get
            {
                return _Timer;
            }
            set
            {
                _Timer = value;
            }
        }

        public int Goal
        {
            get
            {
                return _Goal;
            }
            set
            {
                _Goal = value;
            }
        }

        public string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                _Password = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            // The category is written as an int, so MakeDrug becomes 2. Deserialize casts it back.
            jSONClass.Add("MinigameCategory", new uFrame.Json.JSONData((int)MinigameCategory));
            jSONClass.Add("MinigameNumber", new uFrame.Json.JSONData(MinigameNumber));
            // Timer goes out as a float, while Goal and MinigameNumber go out as ints.
            jSONClass.Add("Timer", new uFrame.Json.JSONData(Timer));
            jSONClass.Add("Goal", new uFrame.Json.JSONData(Goal));
            jSONClass.Add("Password", new uFrame.Json.JSONData(Password));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // Every key is read independently, so JSON holding only "Goal" changes Goal and leaves
            // the other four fields untouched. The category integer is cast without a range check.
            if (jSONObject["MinigameCategory"] != null)
                MinigameCategory = (MinigameCategory)jSONObject["MinigameCategory"].AsInt;
            if (jSONObject["MinigameNumber"] != null)
                MinigameNumber = jSONObject["MinigameNumber"].AsInt;
            if (jSONObject["Timer"] != null)
                Timer = jSONObject["Timer"].AsFloat;
            if (jSONObject["Goal"] != null)
                Goal = jSONObject["Goal"].AsInt;
            // Password takes whatever string the JSON holds. No format is enforced.
            if (jSONObject["Password"] != null)
                Password = jSONObject["Password"].AsString;
        }
    }

    /// <summary>
    /// Published when the minigame ends.
    /// </summary>
    public partial struct FinishMinigameCommand : IJSonSerializable
    {
        public string Serialize()
        {
            // Carries no data, so it serializes to an empty object.
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Published when the minigame is solved.
    /// </summary>
    public partial struct MinigameSuccessEvent : IJSonSerializable
    {
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        /// <summary>
        /// Nothing is parsed, and the input string is ignored.
        /// </summary>
        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Shows the password hint popup for a data key; CloseCallback runs when it closes.
    /// </summary>
    public partial struct ShowPasswordMiniGamePopupCommand : IJSonSerializable
    {
        /// <summary>
        /// The lower-case property names double as the JSON keys below.
        /// </summary>
        private string _gdeKey;
        private string _hintType;
        /// <summary>
        /// Deserialize leaves this untouched, so it is only ever set in memory.
        /// </summary>
        private System.Action _CloseCallback;

        public string gdeKey
        {
            get
            {
                return _gdeKey;
            }
            set
            {
                _gdeKey = value;
            }
        }

        public string hintType
        {
            get
            {
                return _hintType;
            }
            set
            {
                _hintType = value;
            }
        }

        public System.Action CloseCallback
        {
            get
            {
                return _CloseCallback;
            }
            set
            {
                _CloseCallback = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            // Only the two strings are written, because CloseCallback has no JSON form.
            jSONClass.Add("gdeKey", new uFrame.Json.JSONData(gdeKey));
            jSONClass.Add("hintType", new uFrame.Json.JSONData(hintType));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // A missing key keeps the current value of that string.
            if (jSONObject["gdeKey"] != null)
                gdeKey = jSONObject["gdeKey"].AsString;
            if (jSONObject["hintType"] != null)
                hintType = jSONObject["hintType"].AsString;
        }
    }
}
