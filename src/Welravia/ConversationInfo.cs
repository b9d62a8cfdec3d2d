/*
 * Declares the data that conversation requests and replies carry through the event aggregator. A
 * trigger publishes FindValidConversationCommand with itself as Sender, and the conversation
 * service writes the entry it finds into that sender's ConversationInfo. StartPlayerGossipCommand
 * carries a bark request. The event structs write their JSON field by field, and only plain values
 * go into it: the speaker, barkHistory, Sender and EventDetailInfo members are left out, so a
 * deserialized command lacks them.
 */
using uFrame.MVVM;
using UnityEngine;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    /// <summary>
    /// Parsed from a dialogue entry's ConversationType field by the conversation service;
    /// BaseUIView reacts only to ConversationEvent values of type Quest.
    /// </summary>
    public enum ConversationType
    {
        Quest,
        Direction,
    }

    /// <summary>
    /// A conversation entry found valid for an object, with its type and event.
    /// </summary>
    public class ConversationInfo
    {
        /// <summary>
        /// Id of the first dialogue entry whose Lua condition held.
        /// </summary>
        public int StartDialogueEntryID;
        public ConversationType Type;
        /// <summary>
        /// The conversation service leaves this null when it fills in the info.
        /// </summary>
        public EventDetailInfo EventDetailInfo;
    }

    /// <summary>
    /// An object that asks for a valid conversation and is answered through its ConversationInfo.
    /// </summary>
    public interface IConversationTrigger
    {
        /// <summary>
        /// Set by the conversation service, and set to null when the conversation is missing or no
        /// entry's condition holds.
        /// </summary>
        ConversationInfo ConversationInfo { get; set; }
    }

    /// <summary>
    /// A trigger icon's offset for one body.
    /// </summary>
    [System.Serializable]
    public class TriggerIconOffsetInfo
    {
    }

    public enum LevelStartReadyEventState
    {
        /// <summary>
        /// Written to JSON as its int value, which is 0.
        /// </summary>
        Start,
    }

    public partial struct LevelStartReadyEvent : IJSonSerializable
    {
        private LevelStartReadyEventState _State;

        public LevelStartReadyEventState State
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
            // The enum is stored as an int, so reordering LevelStartReadyEventState changes what
            // stored JSON means.
            jSONClass.Add("State", new uFrame.Json.JSONData((int)State));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // A missing key leaves State unchanged, which for a fresh struct is its default Start.
            if (jSONObject["State"] != null)
                State = (LevelStartReadyEventState)jSONObject["State"].AsInt;
        }
    }

    /// <summary>
    /// Asks for a bark of the conversation by the speaker.
    /// </summary>
    public partial struct StartPlayerGossipCommand : IJSonSerializable
    {
        private string _conversationTitle;
        private Transform _speaker;
        private BarkHistory _barkHistory;

        public string conversationTitle
        {
            get
            {
                return _conversationTitle;
            }
            set
            {
                _conversationTitle = value;
            }
        }

        public Transform speaker
        {
            get
            {
                return _speaker;
            }
            set
            {
                _speaker = value;
            }
        }

        public BarkHistory barkHistory
        {
            get
            {
                return _barkHistory;
            }
            set
            {
                _barkHistory = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            // Only the title is written; speaker and barkHistory are object references that do not
            // go into the JSON.
            jSONClass.Add("conversationTitle", new uFrame.Json.JSONData(conversationTitle));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["conversationTitle"] != null)
                conversationTitle = jSONObject["conversationTitle"].AsString;
        }
    }

    /// <summary>
    /// Asks for the first valid entry of the named conversation; the answer goes to the sender.
    /// </summary>
    public partial struct FindValidConversationCommand : IJSonSerializable
    {
        /// <summary>
        /// Looked up by the conversation service as a single conversation title with
        /// GetConversation.
        /// </summary>
        private string _AvailableConversationList;
        /// <summary>
        /// This is not serialized. As an interface reference, it still points at the original
        /// trigger after the struct is copied through the aggregator, and that is how the answer
        /// gets back.
        /// </summary>
        private IConversationTrigger _Sender;

        public string AvailableConversationList
        {
            get
            {
                return _AvailableConversationList;
            }
            set
            {
                _AvailableConversationList = value;
            }
        }

        public IConversationTrigger Sender
        {
            get
            {
                return _Sender;
            }
            set
            {
                _Sender = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("AvailableConversationList", new uFrame.Json.JSONData(AvailableConversationList));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["AvailableConversationList"] != null)
                AvailableConversationList = jSONObject["AvailableConversationList"].AsString;
        }
    }

    /// <summary>
    /// Published when the debug screens changed the story's conditions: what kind, and the event.
    /// </summary>
    public partial struct EventConditionDataChangedFromDebugEvent : IJSonSerializable
    {
        private EventConditionType _EventConditionType;
        /// <summary>
        /// Serialize leaves this out, so only the condition type survives a round trip.
        /// </summary>
        private EventDetailInfo _EventDetailInfo;

        public EventConditionType EventConditionType
        {
            get
            {
                return _EventConditionType;
            }
            set
            {
                _EventConditionType = value;
            }
        }

        public EventDetailInfo EventDetailInfo
        {
            get
            {
                return _EventDetailInfo;
            }
            set
            {
                _EventDetailInfo = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("EventConditionType", new uFrame.Json.JSONData((int)EventConditionType));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // A missing key leaves EventConditionType unchanged.
            if (jSONObject["EventConditionType"] != null)
                EventConditionType = (EventConditionType)jSONObject["EventConditionType"].AsInt;
        }
    }
}
