/*
 * Caches one "Game_CrownEvent" record in private fields and mirrors it into GDEDataManager under
 * the key the constructor registers for the schema. Setters store a changed value in their field
 * and then in GDEDataManager under the item key and the field name. LoadFromDict takes any given
 * dictionary values and then has LoadFromSavedData read each field from GDEDataManager. SaveToDict
 * goes the other way, turning the cached fields into a dictionary.
 */
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// A crown event: its start date, how long it runs, the Lua goal that earns its reward crowns,
	/// and whether the goal was reached and the reward taken; changes are written through at once.
	/// </summary>
	public class GDEGame_CrownEventData : IGDEData
	{
		/// <summary>
		/// Registration happens here, before any value is loaded; the loaders set the key again
		/// from their own argument.
		/// </summary>
		public GDEGame_CrownEventData (string key) : base (key)
		{
			GDEDataManager.RegisterItem (this.SchemaName(), key);
		}

		/// <summary>
		/// The setter, SaveToDict and both loaders use this same string, so values stored under it
		/// are found only while it stays unchanged.
		/// </summary>
		private static string crownEventStartDateKey = "crownEventStartDate";
		public string crownEventStartDate 
		{ 
			get{ return _crownEventStartDate;}
			set 
			{
				// Equal values are skipped, so assigning the current value causes no write.
				if (_crownEventStartDate != value)
				{
					_crownEventStartDate = value;
					 GDEDataManager.SetString (_key, crownEventStartDateKey, _crownEventStartDate);	
				}
			}
		}
		/// <summary>
		/// The getter reads straight from this field; GDEDataManager is consulted only when
		/// loading.
		/// </summary>
		private string _crownEventStartDate;

		private static string periodMinuteKey = "periodMinute";
		public int periodMinute 
		{ 
			get{ return _periodMinute;}
			set 
			{
				if (_periodMinute != value)
				{
					_periodMinute = value;
					 GDEDataManager.SetInt (_key, periodMinuteKey, _periodMinute);	
				}
			}
		}
		private int _periodMinute;

		private static string didAchieveGoalKey = "didAchieveGoal";
		public bool didAchieveGoal 
		{ 
			get{ return _didAchieveGoal;}
			set 
			{
				if (_didAchieveGoal != value)
				{
					_didAchieveGoal = value;
					 GDEDataManager.SetBool (_key, didAchieveGoalKey, _didAchieveGoal);	
				}
			}
		}
		private bool _didAchieveGoal;

		private static string didGetRewardKey = "didGetReward";
		public bool didGetReward 
		{ 
			get{ return _didGetReward;}
			set 
			{
				if (_didGetReward != value)
				{
					_didGetReward = value;
					 GDEDataManager.SetBool (_key, didGetRewardKey, _didGetReward);	
				}
			}
		}
		private bool _didGetReward;

		private static string goalConditionKey = "goalCondition";
		public string goalCondition 
		{ 
			get{ return _goalCondition;}
			set 
			{
				if (_goalCondition != value)
				{
					_goalCondition = value;
					 GDEDataManager.SetString (_key, goalConditionKey, _goalCondition);	
				}
			}
		}
		private string _goalCondition;

		private static string rewardCrownKey = "rewardCrown";
		public int rewardCrown 
		{ 
			get{ return _rewardCrown;}
			set 
			{
				if (_rewardCrown != value)
				{
					_rewardCrown = value;
					 GDEDataManager.SetInt (_key, rewardCrownKey, _rewardCrown);	
				}
			}
		}
		private int _rewardCrown;

		/// <summary>
		/// Built from the cached fields, not from GDEDataManager, with "_gdeSchema" naming the
		/// schema next to the six values.
		/// </summary>
		public override Dictionary<string, object> SaveToDict()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "Game_CrownEvent");
			dict.Merge (true, crownEventStartDate.ToGDEDict (crownEventStartDateKey));
			dict.Merge (true, periodMinute.ToGDEDict (periodMinuteKey));
			dict.Merge (true, didAchieveGoal.ToGDEDict (didAchieveGoalKey));
			dict.Merge (true, didGetReward.ToGDEDict (didGetRewardKey));
			dict.Merge (true, goalCondition.ToGDEDict (goalConditionKey));
			dict.Merge (true, rewardCrown.ToGDEDict (rewardCrownKey));
			return dict;
		} 

		/// <summary>
		/// Empty; every field of this schema is a plain string, int or bool.
		/// </summary>
		public override void UpdateCustomItems (bool rebuildKeyList)
		{
		} 

		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{ 
			// Set before either branch, so LoadFromSavedData and later setters use this key.
			_key = dataKey;
			// With no dictionary, only saved data is read. With one, the dictionary fills the
			// fields first and saved data is read after it.
			if (dict == null)
			{
				this.LoadFromSavedData (dataKey);
			} 
			else
			{ 
				dict.TryGetString (crownEventStartDateKey, out _crownEventStartDate); 
				dict.TryGetInt (periodMinuteKey, out _periodMinute); 
				dict.TryGetBool (didAchieveGoalKey, out _didAchieveGoal); 
				dict.TryGetBool (didGetRewardKey, out _didGetReward); 
				dict.TryGetString (goalConditionKey, out _goalCondition); 
				dict.TryGetInt (rewardCrownKey, out _rewardCrown); 
				this.LoadFromSavedData (dataKey);
			}
		} 

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// Each Get is handed the field's current value as its last argument; after
			// LoadFromDict, that is the dictionary's value.
			_crownEventStartDate = GDEDataManager.GetString (_key, crownEventStartDateKey, _crownEventStartDate);
			_periodMinute = GDEDataManager.GetInt (_key, periodMinuteKey, _periodMinute);
			_didAchieveGoal = GDEDataManager.GetBool (_key, didAchieveGoalKey, _didAchieveGoal);
			_didGetReward = GDEDataManager.GetBool (_key, didGetRewardKey, _didGetReward);
			_goalCondition = GDEDataManager.GetString (_key, goalConditionKey, _goalCondition);
			_rewardCrown = GDEDataManager.GetInt (_key, rewardCrownKey, _rewardCrown);
		} 
	}
}
