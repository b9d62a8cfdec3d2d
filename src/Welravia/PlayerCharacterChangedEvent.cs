/*
 * Defines the event announcing the player's new character by name. Its single string is serialized
 * under the key "nextPlayerName", the same key Deserialize reads.
 */
using uFrame.MVVM;

namespace Welravia
{
    /// <summary>
    /// Published after the player became another character, with that character's name.
    /// </summary>
    public partial struct PlayerCharacterChangedEvent : IJSonSerializable
    {
        private string _nextPlayerName;

        public string nextPlayerName
        {
            get
            {
                return _nextPlayerName;
            }
            set
            {
                _nextPlayerName = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("nextPlayerName", new uFrame.Json.JSONData(nextPlayerName));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // A missing key keeps the current name, so deserializing such JSON into a default
            // event leaves the name null.
            if (jSONObject["nextPlayerName"] != null)
                nextPlayerName = jSONObject["nextPlayerName"].AsString;
        }
    }
}
