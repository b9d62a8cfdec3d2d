/*
 * Command and event structs that keep their settings in private fields behind plain get/set
 * properties, each implementing IJSonSerializable by hand with uFrame.Json. Serialize adds chosen
 * properties to a JSON object under keys equal to the property names, enums as their int values,
 * and returns its text. Deserialize parses text and assigns only the keys it finds, so absent keys
 * leave the struct's current values. Delegates, the Vector4 margins, game data records and
 * ConversationInfo are never written, so they exist only on the in-memory struct, and structs with
 * nothing written serialize to an empty object and ignore their input.
 */
using uFrame.MVVM;

namespace Welravia
{
    /// <summary>
    /// Shows the modal popup: a header (text, or a sprite by its key), a description, up to two
    /// footers and up to three buttons, each shown only when its text is set.
    /// </summary>
    public partial struct ShowModalPopupCommand : IJSonSerializable
    {
        private string _Header;
        private string _HeaderImgSpriteKey;
        private string _Description;
        private AlignmentType _AlignmentType;
        /// <summary>
        /// Neither written by Serialize nor read by Deserialize, so it survives only on the struct
        /// itself; a default struct has all four components at zero.
        /// </summary>
        private UnityEngine.Vector4 _Margins;
        private string _Footer1;
        private string _Footer2;
        private string _Button1Description;
        /// <summary>
        /// The three button callbacks are delegates and stay out of the JSON; a command rebuilt
        /// from text keeps whatever callbacks the receiving struct already had, null on a default
        /// struct.
        /// </summary>
        private UnityEngine.Events.UnityAction _Button1Callback;
        private string _Button2Description;
        private UnityEngine.Events.UnityAction _Button2Callback;
        private string _Button3Description;
        private UnityEngine.Events.UnityAction _Button3Callback;
        /// <summary>
        /// Round-tripped as a JSON boolean under the ForceYes key; false on a default struct.
        /// </summary>
        private bool _ForceYes;

        public string Header
        {
            get
            {
                return _Header;
            }
            set
            {
                _Header = value;
            }
        }

        public string HeaderImgSpriteKey
        {
            get
            {
                return _HeaderImgSpriteKey;
            }
            set
            {
                _HeaderImgSpriteKey = value;
            }
        }

        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        public AlignmentType AlignmentType
        {
            get
            {
                return _AlignmentType;
            }
            set
            {
                _AlignmentType = value;
            }
        }

        public UnityEngine.Vector4 Margins
        {
            get
            {
                return _Margins;
            }
            set
            {
                _Margins = value;
            }
        }

        public string Footer1
        {
            get
            {
                return _Footer1;
            }
            set
            {
                _Footer1 = value;
            }
        }

        public string Footer2
        {
            get
            {
                return _Footer2;
            }
            set
            {
                _Footer2 = value;
            }
        }

        public string Button1Description
        {
            get
            {
                return _Button1Description;
            }
            set
            {
                _Button1Description = value;
            }
        }

        public UnityEngine.Events.UnityAction Button1Callback
        {
            get
            {
                return _Button1Callback;
            }
            set
            {
                _Button1Callback = value;
            }
        }

        public string Button2Description
        {
            get
            {
                return _Button2Description;
            }
            set
            {
                _Button2Description = value;
            }
        }

        public UnityEngine.Events.UnityAction Button2Callback
        {
            get
            {
                return _Button2Callback;
            }
            set
            {
                _Button2Callback = value;
            }
        }

        public string Button3Description
        {
            get
            {
                return _Button3Description;
            }
            set
            {
                _Button3Description = value;
            }
        }

        public UnityEngine.Events.UnityAction Button3Callback
        {
            get
            {
                return _Button3Callback;
            }
            set
            {
                _Button3Callback = value;
            }
        }

        public bool ForceYes
        {
            get
            {
                return _ForceYes;
            }
            set
            {
                _ForceYes = value;
            }
        }

        /// <summary>
        /// Writes ten keys in declaration order, leaving out Margins and the callbacks; strings go
        /// in as JSON strings, AlignmentType as its int and ForceYes as a bool.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("Header", new uFrame.Json.JSONData(Header));
            jSONClass.Add("HeaderImgSpriteKey", new uFrame.Json.JSONData(HeaderImgSpriteKey));
            jSONClass.Add("Description", new uFrame.Json.JSONData(Description));
            // Stored by underlying value (Center 0, Left 1, Right 2), so AlignmentType.Right
            // writes 2; reordering the enum's members would change what stored texts mean.
            jSONClass.Add("AlignmentType", new uFrame.Json.JSONData((int)AlignmentType));
            jSONClass.Add("Footer1", new uFrame.Json.JSONData(Footer1));
            jSONClass.Add("Footer2", new uFrame.Json.JSONData(Footer2));
            jSONClass.Add("Button1Description", new uFrame.Json.JSONData(Button1Description));
            jSONClass.Add("Button2Description", new uFrame.Json.JSONData(Button2Description));
            jSONClass.Add("Button3Description", new uFrame.Json.JSONData(Button3Description));
            jSONClass.Add("ForceYes", new uFrame.Json.JSONData(ForceYes));
            return jSONClass.ToString();
        }

        /// <summary>
        /// Parses the text and copies each present key into the matching property. This is a
        /// struct, so the call changes only the variable it is made on; calling it on a copy, such
        /// as a property getter's result, leaves the original as it was.
        /// </summary>
        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // The check skips a key the parsed object lacks, so its property keeps its current
            // value rather than being cleared; an empty object changes nothing.
            if (jSONObject["Header"] != null)
                Header = jSONObject["Header"].AsString;
            if (jSONObject["HeaderImgSpriteKey"] != null)
                HeaderImgSpriteKey = jSONObject["HeaderImgSpriteKey"].AsString;
            if (jSONObject["Description"] != null)
                Description = jSONObject["Description"].AsString;
            if (jSONObject["AlignmentType"] != null)
                AlignmentType = (AlignmentType)jSONObject["AlignmentType"].AsInt;
            if (jSONObject["Footer1"] != null)
                Footer1 = jSONObject["Footer1"].AsString;
            if (jSONObject["Footer2"] != null)
                Footer2 = jSONObject["Footer2"].AsString;
            if (jSONObject["Button1Description"] != null)
                Button1Description = jSONObject["Button1Description"].AsString;
            if (jSONObject["Button2Description"] != null)
                Button2Description = jSONObject["Button2Description"].AsString;
            if (jSONObject["Button3Description"] != null)
                Button3Description = jSONObject["Button3Description"].AsString;
            // Read back through AsBool, the counterpart of the bool written by Serialize.
            if (jSONObject["ForceYes"] != null)
                ForceYes = jSONObject["ForceYes"].AsBool;
        }
    }

    /// <summary>
    /// Shows one of the modal popups the modal popup view knows, with the description given.
    /// </summary>
    public partial struct ShowPredefinedPopupCommand : IJSonSerializable
    {
        /// <summary>
        /// A default struct holds 0 here, which is ShortageOfCurrency, the first member of
        /// PredefinedPopupType.
        /// </summary>
        private PredefinedPopupType _PredefinedPopupType;
        private string _Description;

        public PredefinedPopupType PredefinedPopupType
        {
            get
            {
                return _PredefinedPopupType;
            }
            set
            {
                _PredefinedPopupType = value;
            }
        }

        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            // Warning writes 2 (ShortageOfCurrency 0, NotificationUI 1, Warning 2, QuitGame 3).
            jSONClass.Add("PredefinedPopupType", new uFrame.Json.JSONData((int)PredefinedPopupType));
            jSONClass.Add("Description", new uFrame.Json.JSONData(Description));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // Cast without a range check, as with the modal popup's alignment; a missing key keeps
            // the type already held.
            if (jSONObject["PredefinedPopupType"] != null)
                PredefinedPopupType = (PredefinedPopupType)jSONObject["PredefinedPopupType"].AsInt;
            if (jSONObject["Description"] != null)
                Description = jSONObject["Description"].AsString;
        }
    }

    /// <summary>
    /// Closes the modal popup.
    /// </summary>
    public partial struct CloseModalPopupCommand : IJSonSerializable
    {
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        /// <summary>
        /// The argument is not parsed at all, so even text that is not valid JSON is accepted
        /// without error.
        /// </summary>
        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Opens the pause menu.
    /// </summary>
    public partial struct OpenPauseUICommand : IJSonSerializable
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
    /// Opens the shop.
    /// </summary>
    public partial struct OpenIAPShopCommand : IJSonSerializable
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
    /// Shows the promotion badge for the promotion.
    /// </summary>
    public partial struct ShowPromotionHUDCommand : IJSonSerializable
    {
        private GameDataEditor.GDEGame_PromotionData _PromotionGDEData;

        public GameDataEditor.GDEGame_PromotionData PromotionGDEData
        {
            get
            {
                return _PromotionGDEData;
            }
            set
            {
                _PromotionGDEData = value;
            }
        }

        /// <summary>
        /// Returns an empty object even when PromotionGDEData is set; a receiver that needs the
        /// record must get this struct instance, not its text.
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
    /// Shows the crown event badge for the crown event.
    /// </summary>
    public partial struct ShowCrownEventHUDCommand : IJSonSerializable
    {
        private GameDataEditor.GDEGame_CrownEventData _CrownEventGDEData;

        public GameDataEditor.GDEGame_CrownEventData CrownEventGDEData
        {
            get
            {
                return _CrownEventGDEData;
            }
            set
            {
                _CrownEventGDEData = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        /// <summary>
        /// Leaves CrownEventGDEData untouched, so deserializing into a fresh struct yields a
        /// command whose record is its type's default.
        /// </summary>
        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Published when a level is about to end, with how it ends.
    /// </summary>
    public partial struct LevelEndReadyEvent : IJSonSerializable
    {
        /// <summary>
        /// A default struct holds 0, which is LevelEndType.None, so an event built without setting
        /// State reports None.
        /// </summary>
        private LevelEndType _State;

        public LevelEndType State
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
            // None writes 0 and Portal writes 1.
            jSONClass.Add("State", new uFrame.Json.JSONData((int)State));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // An int other than 0 or 1 casts to an unnamed LevelEndType; a missing key keeps the
            // current State.
            if (jSONObject["State"] != null)
                State = (LevelEndType)jSONObject["State"].AsInt;
        }
    }

    /// <summary>
    /// Published when a conversation ends, with what it was; a quest's tells that the quest ended.
    /// </summary>
    public partial struct ConversationEvent : IJSonSerializable
    {
        /// <summary>
        /// Stays out of the JSON, since Serialize writes only the conversation type, so an event
        /// rebuilt from text has ConversationInfo at whatever the target struct held.
        /// </summary>
        private ConversationInfo _ConversationInfo;
        private ConversationType _ConversationType;

        public ConversationInfo ConversationInfo
        {
            get
            {
                return _ConversationInfo;
            }
            set
            {
                _ConversationInfo = value;
            }
        }

        public ConversationType ConversationType
        {
            get
            {
                return _ConversationType;
            }
            set
            {
                _ConversationType = value;
            }
        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("ConversationType", new uFrame.Json.JSONData((int)ConversationType));
            return jSONClass.ToString();
        }

        /// <summary>
        /// Only ConversationType is restored; ConversationInfo is neither read nor reset.
        /// </summary>
        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["ConversationType"] != null)
                ConversationType = (ConversationType)jSONObject["ConversationType"].AsInt;
        }
    }
}
