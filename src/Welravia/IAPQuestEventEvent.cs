/*
 * Event carrying an IAP quest event's name and its state. IAPEventService publishes it on start,
 * end and cancel and filters on its State, and the struct round-trips through JSON.
 */
using System;
using uFrame.Kernel;
using uFrame.MVVM.Services;

namespace Welravia
{
    public struct IAPQuestEventEvent : uFrame.MVVM.IJSonSerializable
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

        public IAPQuestEventState State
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

        private string _IAPQuestEventMainName;

        private IAPQuestEventState _State;

        public string Serialize()
        {
            uFrame.Json.JSONClass Json = new uFrame.Json.JSONClass();
            Json.Add("IAPQuestEventMainName", new uFrame.Json.JSONData(this.IAPQuestEventMainName));
            // The state is written as its integer value.
            Json.Add("State", new uFrame.Json.JSONData((int)this.State));
            return Json.ToString();
        }

        public void Deserialize(System.String json)
        {
            uFrame.Json.JSONNode Data = uFrame.Json.JSON.Parse(json);
            // A missing name key leaves the field unchanged, which is null for a default struct.
            if (Data["IAPQuestEventMainName"] != null)
            {
                this.IAPQuestEventMainName = Data["IAPQuestEventMainName"].AsString;
            }
            // The stored integer is cast straight back to IAPQuestEventState, with no presence
            // check like the name's.
            this.State = (IAPQuestEventState)Data["State"].AsInt;
        }
    }
}
