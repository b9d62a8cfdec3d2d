/*
 * Command that marks a quest's event as unlocked; ByDebugUI decides whether IAPEventService also
 * queues the announcement popup. Both fields round-trip through JSON.
 */
using System;
using uFrame.Kernel;
using uFrame.MVVM.Services;

namespace Welravia
{
    public struct UnlockIAPQuestEventCommand : uFrame.MVVM.IJSonSerializable
    {
        /// <summary>
        /// When true, the unlock is silent: the quest field is still set, but no popup action is
        /// queued.
        /// </summary>
        public bool ByDebugUI
        {
            get
            {
                return _ByDebugUI;
            }
            set
            {
                _ByDebugUI = value;
            }
        }

        /// <summary>
        /// The quest whose IsEventUnlocked field is set; its name also forms the popup's message
        /// key.
        /// </summary>
        public string QuestMainName
        {
            get
            {
                return _QuestMainName;
            }
            set
            {
                _QuestMainName = value;
            }
        }

        private bool _ByDebugUI;

        private string _QuestMainName;

        public string Serialize()
        {
            uFrame.Json.JSONClass Json = new uFrame.Json.JSONClass();
            Json.Add("ByDebugUI", new uFrame.Json.JSONData(this.ByDebugUI));
            Json.Add("QuestMainName", new uFrame.Json.JSONData(this.QuestMainName));
            return Json.ToString();
        }

        public void Deserialize(System.String json)
        {
            uFrame.Json.JSONNode Data = uFrame.Json.JSON.Parse(json);
            // Each key is applied only if present, so absent keys keep the struct's current
            // values.
            if (Data["ByDebugUI"] != null)
            {
                this.ByDebugUI = Data["ByDebugUI"].AsBool;
            }
            if (Data["QuestMainName"] != null)
            {
                this.QuestMainName = Data["QuestMainName"].AsString;
            }
        }
    }
}
