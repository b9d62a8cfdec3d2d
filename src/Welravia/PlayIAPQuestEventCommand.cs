/*
 * Command naming the IAP quest event to play. When it arrives, IAPEventService snapshots
 * main-story progress and loads that event's level. The struct round-trips through JSON.
 */
using System;
using uFrame.Kernel;
using uFrame.MVVM.Services;

namespace Welravia
{
    public struct PlayIAPQuestEventCommand : uFrame.MVVM.IJSonSerializable
    {
        public string IAPQuestEventMainName
        {
            get
            {
                return _IAPQuestEventMainName;
            }
            set
            {
                _IAPQuestEventMainName = value;
            }
        }

        private string _IAPQuestEventMainName;

        public string Serialize()
        {
            uFrame.Json.JSONClass Json = new uFrame.Json.JSONClass();
            Json.Add("IAPQuestEventMainName", new uFrame.Json.JSONData(this.IAPQuestEventMainName));
            return Json.ToString();
        }

        public void Deserialize(System.String json)
        {
            uFrame.Json.JSONNode Data = uFrame.Json.JSON.Parse(json);
            // A missing key leaves the name at its current value, which is null for a default
            // struct.
            if (Data["IAPQuestEventMainName"] != null)
            {
                this.IAPQuestEventMainName = Data["IAPQuestEventMainName"].AsString;
            }
        }
    }
}
