/*
 * Four JSON-serializable command structs built on uFrame.Json. Only RefreshQuestCommand carries
 * data; the other three write an empty JSON object and read nothing back.
 */
using uFrame.MVVM;

namespace Welravia
{
    /// <summary>
    /// Asks for the quests to be refreshed; Argument names a quest, null for all.
    /// </summary>
    public partial struct RefreshQuestCommand : IJSonSerializable
    {
        private string _Argument;

        public string Argument
        {
            get
            {
                return _Argument;
            }
            set
            {
                _Argument = value;
            }
        }

        /// <summary>
        /// Writes one key, Argument, as a string value, so Deserialize reads back the same text.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("Argument", new uFrame.Json.JSONData(Argument));
            return jSONClass.ToString();
        }

        /// <summary>
        /// Assigns only when the key's lookup is not null; otherwise Argument keeps the value it
        /// had before the call, which is null for a new struct.
        /// </summary>
        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["Argument"] != null)
                Argument = jSONObject["Argument"].AsString;
        }
    }

    /// <summary>
    /// Opens the timeline.
    /// </summary>
    public partial struct OpenTimelineUICommand : IJSonSerializable
    {
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        /// <summary>
        /// There are no fields to fill, so the input text is not parsed at all.
        /// </summary>
        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Marks the timeline as holding something new.
    /// </summary>
    public partial struct ShowTimelineUINewNoticeCommand : IJSonSerializable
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
    /// Closes the timeline.
    /// </summary>
    public partial struct CloseTimelineUICommand : IJSonSerializable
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
}
