/*
 * Loads crown-event and promotion records from two game-data schemas into dictionaries keyed by
 * item key, and decides whether to publish a command that shows the promotion HUD. Control starts
 * when game data finishes loading: the records are read, then the promotion check runs, and it
 * runs again whenever a crown event or a promotion reports its End state. A separate subscription
 * watches for the game returning to normal status and, if a current crown event exists whose Lua
 * goal condition now holds, marks it achieved, saves and announces it. The rest of the file holds
 * small command and event types that write and read their fields as JSON, plus two controller
 * bases that keep their view models registered with an injected manager.
 */
using GameDataEditor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using UniRx;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;

using UnityEngine.Events;

using CodeStage.AntiCheat.ObscuredTypes;

using PixelCrushers.DialogueSystem;

namespace Welravia
{
    /// <summary>
    /// Event-driven service: it has no public entry points beyond Setup, and all work happens in
    /// reaction to messages on the event aggregator.
    /// </summary>
    public class PromotionAndCrownEventService : PromotionAndCrownEventServiceBase
    {
        /// <summary>
        /// Both dictionaries are filled by LoadGDEData and read by key everywhere else; any lookup
        /// before loading, or with a key absent from the schema, throws KeyNotFoundException from
        /// the indexer.
        /// </summary>
        private Dictionary<string, GDEGame_CrownEventData> _gdeCrownEventDict = new Dictionary<string, GDEGame_CrownEventData>();
        private Dictionary<string, GDEGame_PromotionData> _gdePromotionDict = new Dictionary<string, GDEGame_PromotionData>();
        
        /// <summary>
        /// The crown-event record in play, read by the game-status subscription; in this file it is
        /// set only by StartCrownEvent and is reset to null by RunPromotionAndCrownEvent.
        /// </summary>
        private GDEGame_CrownEventData _curCrownEventGDEData;
        private GDEGame_PromotionData _curPromotionGDEData;
        
        /// <summary>
        /// Each subscription is tied to this service through DisposeWith, so they all end when the
        /// service is disposed.
        /// </summary>
        public override void Setup()
        {
            base.Setup();

            // Loading must precede any promotion or crown-event check, because the checks index
            // the dictionaries that LoadGDEData fills.
            this.OnEvent<LoadGameDataEvent>().Where(a => a.State == LoadGameDataEventState.Completed).Subscribe(_ =>
            {
                OnLoadGameDataCompletedEvent();
            })
            .DisposeWith(this);
            
            // When a crown event reports End, the whole selection is re-run so another promotion
            // can be offered.
            this.OnEvent<CrownEventEvent>().Where(a => a.CrownEventState == CrownEventState.End).Subscribe(_ =>
            {
                RunPromotionAndCrownEvent();
            })
            .DisposeWith(this);
            
            // A promotion reaching End triggers the same re-run, so a finished promotion can be
            // followed by the next eligible one.
            this.OnEvent<PromotionEvent>().Where(a => a.PromotionEventState == PromotionEventState.End).Subscribe(_ =>
            {
                RunPromotionAndCrownEvent();
            })
            .DisposeWith(this);

            // The filters run in order and stop at the first false one, so the null check guards
            // the two dereferences after it, and the didAchieveGoal check keeps the Lua goal from
            // being evaluated or rewarded again once it has been met.
            Observable.Where(OnEvent<GameStatusChangedEvent>(), a => a.Status == GameStatus.Normal)
                .Where(_ => _curCrownEventGDEData != null)
                .Where(_ => !_curCrownEventGDEData.didAchieveGoal)
                .Where(_ => Lua.IsTrue(_curCrownEventGDEData.goalCondition))
                .Subscribe(_ =>
                {
                    AchieveCrownEvent();
                })
                .DisposeWith(this);
        }

        /// <summary>
        /// Rebuilds both dictionaries from the schema key lists; each record is constructed from
        /// its key, so the dictionary key and the record's own key match.
        /// </summary>
        private void LoadGDEData()
        {
            Debug.Log("LoadGDEData");
            
            // Clearing first lets a second load succeed, since Dictionary.Add throws on a key that
            // is already present.
            if (_gdeCrownEventDict != null)
            {
                _gdeCrownEventDict.Clear();
            }

            if (_gdePromotionDict != null)
            {
                _gdePromotionDict.Clear();
            }
            
            // Load CrownEventGDE
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_CrownEvent, out List<string> keyList);

            // One entry per key of the crown-event schema; an empty key list leaves the dictionary
            // empty.
            for (var i = 0; i < keyList.Count; i++)
            {
                Debug.Log("key : " + keyList[i]);

                GDEGame_CrownEventData crownEventData = new GDEGame_CrownEventData(keyList[i]);
            
                // Add rather than the indexer, so a duplicate key in the list would throw instead
                // of silently replacing a record.
                _gdeCrownEventDict.Add(keyList[i], crownEventData);
            }
            
            // Load PromotionGDE
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_Promotion, out keyList);
            
            // Same pattern for the promotion schema, reusing keyList from the first call.
            for (var i = 0; i < keyList.Count; i++)
            {
                Debug.Log("key : " + keyList[i]);
                
                GDEGame_PromotionData promotionData = new GDEGame_PromotionData(keyList[i]);
            
                _gdePromotionDict.Add(keyList[i], promotionData);
            }

        }
        
        

        /// <summary>
        /// Clears the current records and then offers only the all-in-one package promotion, if
        /// IsPromotionPossible allows it.
        /// </summary>
        private void RunPromotionAndCrownEvent()
        {
            // Resetting the crown-event record also disarms the game-status subscription until
            // StartCrownEvent sets a new one.
            _curPromotionGDEData = null;
            _curCrownEventGDEData = null;
            
            // IsPromotionPossible may write a start date as a side effect, so calling it here
            // starts the promotion's timer on first check.
            if (IsPromotionPossible(GDEItemKeys.Game_Promotion_Promotion_AllInOnePackage))
            {
                StartPromotion(GDEItemKeys.Game_Promotion_Promotion_AllInOnePackage);
            }
        }

        /// <summary>
        /// Makes the given record current, so the game-status subscription begins testing its goal
        /// condition, then asks the HUD to show it.
        /// </summary>
        private void StartCrownEvent(string gdeCrownEventKey)
        {
            // Throws KeyNotFoundException if the key was not loaded, before anything is published.
            _curCrownEventGDEData = _gdeCrownEventDict[gdeCrownEventKey];
            
            Debug.Log("start crown event : " + gdeCrownEventKey);

            this.Publish(new ShowCrownEventHUDCommand()
            {
                CrownEventGDEData = _gdeCrownEventDict[gdeCrownEventKey]
            });
        }

        /// <summary>
        /// Publishes the HUD command with the loaded record; unlike StartCrownEvent it does not set
        /// _curPromotionGDEData.
        /// </summary>
        private void StartPromotion(string gdePromotionKey)
        {
            Debug.Log("start promotion : " + gdePromotionKey);

            this.Publish(new ShowPromotionHUDCommand()
            {
                PromotionGDEData = _gdePromotionDict[gdePromotionKey]
            });
        }

        /// <summary>
        /// Returns whether the crown event should be offered; on the first call for a key it
        /// records the start time, so later calls measure the period from that moment.
        /// </summary>
        private bool IsCrownEventPossible(string gdeKey)
        {
            // process when crown event is started;
            if (string.IsNullOrEmpty(_gdeCrownEventDict[gdeKey].crownEventStartDate))
            {
                // The timestamp is written with the invariant culture so the Convert.ToDateTime
                // below, using the same culture, reads it back on any device locale.
                _gdeCrownEventDict[gdeKey].crownEventStartDate = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                GDEDataManager.Save();
            }
            
            // Convert.ToDateTime throws FormatException if the stored text cannot be parsed.
            DateTime crownEventStartDate = Convert.ToDateTime(_gdeCrownEventDict[gdeKey].crownEventStartDate, CultureInfo.InvariantCulture);
            
            bool isCrownEventTimeOver = MMTools.IsTimeOver(crownEventStartDate, _gdeCrownEventDict[gdeKey].periodMinute);
            
            // Because && binds tighter than ||, this reads as (goal not met and (time left or
            // start is DateTime.MinValue)) or (goal met and reward not taken); for example, a met
            // goal with an unclaimed reward returns true even after the period has run out, while
            // an unmet goal past its period with a real start date returns false.
            return !_gdeCrownEventDict[gdeKey].didAchieveGoal && (!isCrownEventTimeOver || crownEventStartDate == DateTime.MinValue) || 
                   _gdeCrownEventDict[gdeKey].didAchieveGoal && !_gdeCrownEventDict[gdeKey].didGetReward;
        }

        /// <summary>
        /// Same shape as IsCrownEventPossible, but the start date lives in ObscuredPrefs under the
        /// key named by the record, and a purchase of the linked product ends eligibility.
        /// </summary>
        private bool IsPromotionPossible(string gdeKey)
        {
            // process when promotion is started;
            if (!ObscuredPrefs.HasKey(_gdePromotionDict[gdeKey].promotionStartDateOPKey))
            {
                // Stored with the invariant culture to match the parse below; the following
                // GDEDataManager.Save persists game data, not the preference itself.
                ObscuredPrefs.SetString(_gdePromotionDict[gdeKey].promotionStartDateOPKey, DateTime.Now.ToString(CultureInfo.InvariantCulture));
                GDEDataManager.Save();
            }
            
            // The stored string must be a date the invariant culture can parse, or
            // Convert.ToDateTime throws.
            DateTime promotionStartDate = Convert.ToDateTime(ObscuredPrefs.GetString(_gdePromotionDict[gdeKey].promotionStartDateOPKey), CultureInfo.InvariantCulture);
            bool isPromotionTimeOver = MMTools.IsTimeOver(promotionStartDate, _gdePromotionDict[gdeKey].periodMinute);
            // Purchase state comes from EncryptedStorage by product ID, so eligibility survives
            // restarts as long as that storage does.
            bool isPromotionPurchase = EncryptedStorage.IsNCIAPProductPurchased(_gdePromotionDict[gdeKey].productID);
            
            // Purchased always gives false; otherwise true while the period returned by
            // MMTools.IsTimeOver has not elapsed, or when the start date is DateTime.MinValue.
            return !isPromotionPurchase && (promotionStartDate == DateTime.MinValue || !isPromotionTimeOver);
        }

        /// <summary>
        /// Order matters: the dictionaries must be filled before the promotion check indexes them.
        /// </summary>
        private void OnLoadGameDataCompletedEvent()
        {
            LoadGDEData();
            RunPromotionAndCrownEvent();
        }

        /// <summary>
        /// Called only through the game-status subscription, which has already ensured the current
        /// record exists, its goal is unmet and its Lua condition is true.
        /// </summary>
        private void AchieveCrownEvent()
        {
            Debug.Log($"AchieveCrownEvent.");
            
            Debug.LogFormat("key : {0}, goal : {1}", _curCrownEventGDEData.Key, _curCrownEventGDEData.goalCondition);
                                
            // Setting the flag before saving persists the achievement, and the same flag stops the
            // subscription from firing again for this record.
            _curCrownEventGDEData.didAchieveGoal = true;
            
            GDEDataManager.Save();

            // Carries the record itself so listeners can act on it; this state is AchieveGoal, not
            // End, so it does not re-run the promotion selection.
            this.Publish(new CrownEventEvent()
            {
                CrownEventGDEData = _curCrownEventGDEData,
                CrownEventState = CrownEventState.AchieveGoal
            });
        }
    }
    public partial struct ExecutePatchCommand : IJSonSerializable
    {
        /// <summary>
        /// No fields, so the result is always the text of an empty JSON object.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        /// <summary>
        /// Nothing to restore, so the input is ignored.
        /// </summary>
        public void Deserialize(string json)
        {
        }
    }

    public partial struct ClearFxCommand : IJSonSerializable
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

    public partial struct GenerateFxCommand : IJSonSerializable
    {
        /// <summary>
        /// Backing fields for the properties below; every one of them is written by Serialize and
        /// read back by Deserialize.
        /// </summary>
        private string _FxName;
        private UnityEngine.Vector3 _Position;
        private string _Name;
        private float _LoopDelay;
        private bool _PlayOnAwake;

        public string FxName
        {
            get
            {
                return _FxName;
            }
            set
            {
                _FxName = value;
            }

        }
        public UnityEngine.Vector3 Position
        {
            get
            {
                return _Position;
            }
            set
            {
                _Position = value;
            }

        }
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }

        }
        public float LoopDelay
        {
            get
            {
                return _LoopDelay;
            }
            set
            {
                _LoopDelay = value;
            }

        }
        public bool PlayOnAwake
        {
            get
            {
                return _PlayOnAwake;
            }
            set
            {
                _PlayOnAwake = value;
            }

        }

        /// <summary>
        /// Writes one JSON entry per property, keyed by the property name, so Deserialize can look
        /// each one up by that same name.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("FxName", new uFrame.Json.JSONData(FxName));
            // The Vector3 goes through the JSONData overload for vectors and is read back with
            // AsVector3.
            jSONClass.Add("Position", new uFrame.Json.JSONData(Position));
            jSONClass.Add("Name", new uFrame.Json.JSONData(Name));
            jSONClass.Add("LoopDelay", new uFrame.Json.JSONData(LoopDelay));
            jSONClass.Add("PlayOnAwake", new uFrame.Json.JSONData(PlayOnAwake));
            return jSONClass.ToString();
        }

        /// <summary>
        /// Assigns only the keys present in the JSON; any field whose key is missing keeps the
        /// value the struct held before the call.
        /// </summary>
        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["FxName"] != null)
                FxName = jSONObject["FxName"].AsString;

            if (jSONObject["Position"] != null)
                Position = jSONObject["Position"].AsVector3;

            if (jSONObject["Name"] != null)
                Name = jSONObject["Name"].AsString;

            if (jSONObject["LoopDelay"] != null)
                LoopDelay = jSONObject["LoopDelay"].AsFloat;

            if (jSONObject["PlayOnAwake"] != null)
                PlayOnAwake = jSONObject["PlayOnAwake"].AsBool;


        }
    }

    public partial struct ControlFxCommand : IJSonSerializable
    {
        /// <summary>
        /// Two string fields, both written by Serialize and restored by Deserialize under their
        /// property names.
        /// </summary>
        private string _ControlCommand;
        private string _ObjectName;

        public string ControlCommand
        {
            get
            {
                return _ControlCommand;
            }
            set
            {
                _ControlCommand = value;
            }

        }
        public string ObjectName
        {
            get
            {
                return _ObjectName;
            }
            set
            {
                _ObjectName = value;
            }

        }

        /// <summary>
        /// Null-valued strings are passed to JSONData as they are.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("ControlCommand", new uFrame.Json.JSONData(ControlCommand));
            jSONClass.Add("ObjectName", new uFrame.Json.JSONData(ObjectName));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["ControlCommand"] != null)
                ControlCommand = jSONObject["ControlCommand"].AsString;

            if (jSONObject["ObjectName"] != null)
                ObjectName = jSONObject["ObjectName"].AsString;


        }
    }

    public partial struct GenerateFxToTargetCommand : IJSonSerializable
    {
        /// <summary>
        /// TargetObject holds a scene object reference; the other four fields are plain values.
        /// </summary>
        private string _FxName;
        private UnityEngine.GameObject _TargetObject;
        private string _Name;
        private float _LoopDelay;
        private bool _PlayOnAwake;

        public string FxName
        {
            get
            {
                return _FxName;
            }
            set
            {
                _FxName = value;
            }

        }
        public UnityEngine.GameObject TargetObject
        {
            get
            {
                return _TargetObject;
            }
            set
            {
                _TargetObject = value;
            }

        }
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }

        }
        public float LoopDelay
        {
            get
            {
                return _LoopDelay;
            }
            set
            {
                _LoopDelay = value;
            }

        }
        public bool PlayOnAwake
        {
            get
            {
                return _PlayOnAwake;
            }
            set
            {
                _PlayOnAwake = value;
            }

        }

        /// <summary>
        /// Only FxName, LoopDelay, Name and PlayOnAwake are written; TargetObject has no entry.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("FxName", new uFrame.Json.JSONData(FxName));
            jSONClass.Add("LoopDelay", new uFrame.Json.JSONData(LoopDelay));
            jSONClass.Add("Name", new uFrame.Json.JSONData(Name));
            jSONClass.Add("PlayOnAwake", new uFrame.Json.JSONData(PlayOnAwake));
            return jSONClass.ToString();
        }

        /// <summary>
        /// Restores the same four fields by key; TargetObject keeps whatever it held before.
        /// </summary>
        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["FxName"] != null)
                FxName = jSONObject["FxName"].AsString;

            if (jSONObject["LoopDelay"] != null)
                LoopDelay = jSONObject["LoopDelay"].AsFloat;

            if (jSONObject["Name"] != null)
                Name = jSONObject["Name"].AsString;

            if (jSONObject["PlayOnAwake"] != null)
                PlayOnAwake = jSONObject["PlayOnAwake"].AsBool;


        }
    }

    public partial struct AnalyticsMinigameClearEvent : IJSonSerializable
    {
        /// <summary>
        /// Analytics payload with a clear time, a game name and a failure count.
        /// </summary>
        private int _ClearTimespan;
        private string _GameName;
        private int _FailCount;

        public int ClearTimespan
        {
            get
            {
                return _ClearTimespan;
            }
            set
            {
                _ClearTimespan = value;
            }

        }
        public string GameName
        {
            get
            {
                return _GameName;
            }
            set
            {
                _GameName = value;
            }

        }
        public int FailCount
        {
            get
            {
                return _FailCount;
            }
            set
            {
                _FailCount = value;
            }

        }

        /// <summary>
        /// Integers are written through the int overload of JSONData and read back with AsInt.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("ClearTimespan", new uFrame.Json.JSONData(ClearTimespan));
            jSONClass.Add("GameName", new uFrame.Json.JSONData(GameName));
            jSONClass.Add("FailCount", new uFrame.Json.JSONData(FailCount));
            return jSONClass.ToString();
        }

        /// <summary>
        /// Missing keys leave the matching field unchanged.
        /// </summary>
        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["ClearTimespan"] != null)
                ClearTimespan = jSONObject["ClearTimespan"].AsInt;

            if (jSONObject["GameName"] != null)
                GameName = jSONObject["GameName"].AsString;

            if (jSONObject["FailCount"] != null)
                FailCount = jSONObject["FailCount"].AsInt;


        }
    }

    public partial struct AnalyticsHintUseEvent : IJSonSerializable
    {
        /// <summary>
        /// Single-field analytics payload holding an event identifier.
        /// </summary>
        private string _EventID;

        public string EventID
        {
            get
            {
                return _EventID;
            }
            set
            {
                _EventID = value;
            }

        }

        /// <summary>
        /// The JSON has exactly one entry, EventID.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("EventID", new uFrame.Json.JSONData(EventID));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["EventID"] != null)
                EventID = jSONObject["EventID"].AsString;


        }
    }

    public partial struct AnalyticsStartSecondGameEvent : IJSonSerializable
    {
        /// <summary>
        /// Carries no data, so its JSON form is an empty object and Deserialize ignores its input.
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

    public partial struct AnalyticsGalleryCollectEvent : IJSonSerializable
    {
        /// <summary>
        /// Likewise fieldless: an empty object out, and nothing read back.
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

    public partial struct AnalyticsQuestStartEvent : IJSonSerializable
    {
        /// <summary>
        /// Pairs an event identifier with an integer timespan.
        /// </summary>
        private string _EventID;
        private int _Timespan;

        public string EventID
        {
            get
            {
                return _EventID;
            }
            set
            {
                _EventID = value;
            }

        }
        public int Timespan
        {
            get
            {
                return _Timespan;
            }
            set
            {
                _Timespan = value;
            }

        }

        /// <summary>
        /// The keys match the property names, which Deserialize relies on.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("EventID", new uFrame.Json.JSONData(EventID));
            jSONClass.Add("Timespan", new uFrame.Json.JSONData(Timespan));
            return jSONClass.ToString();
        }

        /// <summary>
        /// Each key is optional; an absent one leaves its field as it was.
        /// </summary>
        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["EventID"] != null)
                EventID = jSONObject["EventID"].AsString;

            if (jSONObject["Timespan"] != null)
                Timespan = jSONObject["Timespan"].AsInt;


        }
    }

    public partial struct AnalyticsQuestEndEvent : IJSonSerializable
    {
        /// <summary>
        /// Same two fields as the start event, declared and written in the opposite order; JSON
        /// lookup by key makes the order irrelevant.
        /// </summary>
        private int _Timespan;
        private string _EventID;

        public int Timespan
        {
            get
            {
                return _Timespan;
            }
            set
            {
                _Timespan = value;
            }

        }
        public string EventID
        {
            get
            {
                return _EventID;
            }
            set
            {
                _EventID = value;
            }

        }

        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("Timespan", new uFrame.Json.JSONData(Timespan));
            jSONClass.Add("EventID", new uFrame.Json.JSONData(EventID));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["Timespan"] != null)
                Timespan = jSONObject["Timespan"].AsInt;

            if (jSONObject["EventID"] != null)
                EventID = jSONObject["EventID"].AsString;


        }
    }

    public partial struct AnalyticsGalleryPopupReadEvent : IJSonSerializable
    {
        /// <summary>
        /// Read time is a float and goes through the float overloads of JSONData and AsFloat.
        /// </summary>
        private float _ReadTime;

        public float ReadTime
        {
            get
            {
                return _ReadTime;
            }
            set
            {
                _ReadTime = value;
            }

        }

        /// <summary>
        /// One entry, ReadTime.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("ReadTime", new uFrame.Json.JSONData(ReadTime));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["ReadTime"] != null)
                ReadTime = jSONObject["ReadTime"].AsFloat;


        }
    }

    public partial struct AnalyticsIAPPurchaseEvent : IJSonSerializable
    {
        /// <summary>
        /// Purchase payload: event ID, product ID and an integer count.
        /// </summary>
        private string _EventID;
        private string _ProductID;
        private int _EndingCount;

        public string EventID
        {
            get
            {
                return _EventID;
            }
            set
            {
                _EventID = value;
            }

        }
        public string ProductID
        {
            get
            {
                return _ProductID;
            }
            set
            {
                _ProductID = value;
            }

        }
        public int EndingCount
        {
            get
            {
                return _EndingCount;
            }
            set
            {
                _EndingCount = value;
            }

        }

        /// <summary>
        /// All three properties are written under their own names.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("EventID", new uFrame.Json.JSONData(EventID));
            jSONClass.Add("ProductID", new uFrame.Json.JSONData(ProductID));
            jSONClass.Add("EndingCount", new uFrame.Json.JSONData(EndingCount));
            return jSONClass.ToString();
        }

        /// <summary>
        /// Optional keys, as in the other payloads.
        /// </summary>
        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["EventID"] != null)
                EventID = jSONObject["EventID"].AsString;

            if (jSONObject["ProductID"] != null)
                ProductID = jSONObject["ProductID"].AsString;

            if (jSONObject["EndingCount"] != null)
                EndingCount = jSONObject["EndingCount"].AsInt;


        }
    }

    public partial struct UnlockAchievementCommand : IJSonSerializable
    {
        /// <summary>
        /// Holds the identifier of the achievement to unlock.
        /// </summary>
        private string _AchievementID;

        public string AchievementID
        {
            get
            {
                return _AchievementID;
            }
            set
            {
                _AchievementID = value;
            }

        }

        /// <summary>
        /// The JSON carries only AchievementID.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("AchievementID", new uFrame.Json.JSONData(AchievementID));
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            if (jSONObject["AchievementID"] != null)
                AchievementID = jSONObject["AchievementID"].AsString;


        }
    }

    public partial struct ShowAchievementCommand : IJSonSerializable
    {
        /// <summary>
        /// No fields; serializes to an empty object.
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

    public partial class UIDepthChangedEvent : UIDepthChangedEventBase
    {
        /// <summary>
        /// Sets the depth change type and an optional callback; the callback defaults to null when
        /// not given.
        /// </summary>
        public UIDepthChangedEvent(UIDepthChangeType uiDepthChangeType, UnityEngine.Events.UnityAction callback = null)
        {
            this.UIDepthChangeType = uiDepthChangeType;
            Callback = callback;
        }
    }

    public partial class UIDepthChangedEventBase : IJSonSerializable
    {
        /// <summary>
        /// The enum is serialized as its integer value, while the callback is kept only in memory.
        /// </summary>
        private UIDepthChangeType _UIDepthChangeType;
        private UnityEngine.Events.UnityAction _Callback;

        public UIDepthChangeType UIDepthChangeType
        {
            get
            {
                return _UIDepthChangeType;
            }
            set
            {
                _UIDepthChangeType = value;
            }

        }
        public UnityEngine.Events.UnityAction Callback
        {
            get
            {
                return _Callback;
            }
            set
            {
                _Callback = value;
            }

        }

        /// <summary>
        /// Only the depth change type is written, cast to int; Callback has no JSON entry.
        /// </summary>
        public virtual string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("UIDepthChangeType", new uFrame.Json.JSONData((int)this.UIDepthChangeType));
            return jSONClass.ToString();
        }

        /// <summary>
        /// Unlike the struct payloads there is no presence check, so this reads the
        /// UIDepthChangeType key without first checking that it exists.
        /// </summary>
        public virtual void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            // The integer is cast straight back to the enum, mirroring the (int) cast in
            // Serialize.
            this.UIDepthChangeType = (UIDepthChangeType)jSONObject["UIDepthChangeType"].AsInt;


        }
    }

    public partial struct PromotionEvent : IJSonSerializable
    {
        /// <summary>
        /// Carries only the promotion state; PromotionAndCrownEventService reacts when it is End.
        /// </summary>
        private PromotionEventState _PromotionEventState;

        public PromotionEventState PromotionEventState
        {
            get
            {
                return _PromotionEventState;
            }
            set
            {
                _PromotionEventState = value;
            }

        }

        /// <summary>
        /// The state enum is written as its integer value.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("PromotionEventState", new uFrame.Json.JSONData((int)PromotionEventState));
            return jSONClass.ToString();
        }

        /// <summary>
        /// Reads the state without a presence check, casting the integer back to the enum.
        /// </summary>
        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            PromotionEventState = (PromotionEventState)jSONObject["PromotionEventState"].AsInt;


        }
    }

    public partial struct CrownEventEvent : IJSonSerializable
    {
        /// <summary>
        /// State plus a reference to the crown-event record; AchieveCrownEvent fills both.
        /// </summary>
        private CrownEventState _CrownEventState;
        private GameDataEditor.GDEGame_CrownEventData _CrownEventGDEData;

        public CrownEventState CrownEventState
        {
            get
            {
                return _CrownEventState;
            }
            set
            {
                _CrownEventState = value;
            }

        }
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

        /// <summary>
        /// Only the state is written; the record reference does not appear in the JSON.
        /// </summary>
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            jSONClass.Add("CrownEventState", new uFrame.Json.JSONData((int)CrownEventState));
            return jSONClass.ToString();
        }

        /// <summary>
        /// Restores the state alone, so a deserialized event has no record unless one was already
        /// set on the struct.
        /// </summary>
        public void Deserialize(string json)
        {
            var jSONObject = uFrame.Json.JSON.Parse(json);
            CrownEventState = (CrownEventState)jSONObject["CrownEventState"].AsInt;


        }
    }

    public partial struct RequestAdsCommand : IJSonSerializable
    {
        /// <summary>
        /// Two delegates for the outcome of an ads request; delegates cannot be carried in JSON.
        /// </summary>
        private System.Action _CallbackOnSuccess;
        private System.Action _CallbackOnFail;

        public System.Action CallbackOnSuccess
        {
            get
            {
                return _CallbackOnSuccess;
            }
            set
            {
                _CallbackOnSuccess = value;
            }

        }
        public System.Action CallbackOnFail
        {
            get
            {
                return _CallbackOnFail;
            }
            set
            {
                _CallbackOnFail = value;
            }

        }

        /// <summary>
        /// Neither callback is written, so the JSON is always an empty object.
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



    public partial class BaseConvenienceDebugUIControllerBase : BaseDebugUIController
    {
        public BaseConvenienceDebugUIControllerBase()
        {
        }

        /// <summary>
        /// Backing field for the manager injected under the name BaseConvenienceDebugUI; every
        /// method below that uses the manager needs that injection to have happened.
        /// </summary>
        uFrame.MVVM.ViewModels.IViewModelManager<BaseConvenienceDebugUIViewModel> _BaseConvenienceDebugUIViewModelManager;
        [uFrame.IOC.Inject("BaseConvenienceDebugUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<BaseConvenienceDebugUIViewModel> BaseConvenienceDebugUIViewModelManager
        {
            get { return _BaseConvenienceDebugUIViewModelManager; }
            set { _BaseConvenienceDebugUIViewModelManager = value; }
        }

        /// <summary>
        /// Reads straight from the manager, so it reflects additions and removals made by
        /// Initialize and DisposingViewModel.
        /// </summary>
        public IEnumerable<BaseConvenienceDebugUIViewModel> BaseConvenienceDebugUIViewModels
        {
            get
            {
                return BaseConvenienceDebugUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
        }

        /// <summary>
        /// The cast throws InvalidCastException if a view model of another type is passed; base
        /// initialization runs before registration.
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeBaseConvenienceDebugUI((BaseConvenienceDebugUIViewModel)viewModel);
        }

        /// <summary>
        /// Each call gets a fresh GUID string as its identifier, so two created view models never
        /// share one.
        /// </summary>
        public virtual BaseConvenienceDebugUIViewModel CreateBaseConvenienceDebugUI()
        {
            return (BaseConvenienceDebugUIViewModel)Create(Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Builds the concrete view model wired to this controller's EventAggregator.
        /// </summary>
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new BaseConvenienceDebugUIViewModel(EventAggregator);
        }

        /// <summary>
        /// Registration here is undone in DisposingViewModel, which keeps the manager's list in
        /// step with live view models.
        /// </summary>
        public virtual void InitializeBaseConvenienceDebugUI(BaseConvenienceDebugUIViewModel viewModel)
        {
            BaseConvenienceDebugUIViewModelManager.Add(viewModel);
        }

        /// <summary>
        /// Runs the base disposal first, then removes the view model from the manager.
        /// </summary>
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            BaseConvenienceDebugUIViewModelManager.Remove(viewModel);
        }

    }

    public partial class BaseDebugUIControllerBase : BaseUIController
    {
        public BaseDebugUIControllerBase()
        {
        }

        /// <summary>
        /// Backing field for the manager injected under the name BaseDebugUI, used by every method
        /// below.
        /// </summary>
        uFrame.MVVM.ViewModels.IViewModelManager<BaseDebugUIViewModel> _BaseDebugUIViewModelManager;
        [uFrame.IOC.Inject("BaseDebugUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager<BaseDebugUIViewModel> BaseDebugUIViewModelManager
        {
            get { return _BaseDebugUIViewModelManager; }
            set { _BaseDebugUIViewModelManager = value; }
        }

        /// <summary>
        /// Live view of the manager's contents, not a copy.
        /// </summary>
        public IEnumerable<BaseDebugUIViewModel> BaseDebugUIViewModels
        {
            get
            {
                return BaseDebugUIViewModelManager.ViewModels;
            }
        }

        public override void Setup()
        {
            base.Setup();
        }

        /// <summary>
        /// Casts to BaseDebugUIViewModel, throwing on another type, then registers it with the
        /// manager.
        /// </summary>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            InitializeBaseDebugUI((BaseDebugUIViewModel)viewModel);
        }

        /// <summary>
        /// Creates a view model under a new GUID identifier.
        /// </summary>
        public virtual BaseDebugUIViewModel CreateBaseDebugUI()
        {
            return (BaseDebugUIViewModel)Create(Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Supplies the empty view model bound to the event aggregator.
        /// </summary>
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            return new BaseDebugUIViewModel(EventAggregator);
        }

        /// <summary>
        /// Adds the view model to the injected manager; DisposingViewModel removes it again.
        /// </summary>
        public virtual void InitializeBaseDebugUI(BaseDebugUIViewModel viewModel)
        {
            BaseDebugUIViewModelManager.Add(viewModel);
        }

        /// <summary>
        /// Base cleanup happens before the view model leaves the manager.
        /// </summary>
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            BaseDebugUIViewModelManager.Remove(viewModel);
        }

    }
}
