/*
 * Holds one "Game_ObjectStatusData" record, loaded under the key the constructor registers for the
 * schema. The four properties have getters only, so values change solely through LoadFromDict and
 * LoadFromSavedData, and nothing here writes back to GDEDataManager. SaveToDict turns the cached
 * fields into a dictionary tagged with the schema name.
 */
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// A character's look in one status: its body, the way it faces, whether it may turn, and its
	/// idle animation.
	/// </summary>
	public class GDEGame_ObjectStatusDataData : IGDEData
	{
		public GDEGame_ObjectStatusDataData (string key) : base (key)
		{
			GDEDataManager.RegisterItem (this.SchemaName(), key);
		}

		private static string bodyTypeKey = "bodyType";
		/// <summary>
		/// Read-only: the class has no setter that could write this value to GDEDataManager.
		/// </summary>
		public string bodyType { get{ return _bodyType;} }
		private string _bodyType;

		private static string directionTypeKey = "directionType";
		public string directionType { get{ return _directionType;} }
		private string _directionType;

		private static string isDirectionChangeAvailableKey = "isDirectionChangeAvailable";
		public bool isDirectionChangeAvailable { get{ return _isDirectionChangeAvailable;} }
		private bool _isDirectionChangeAvailable;

		private static string defaultAnimationNameKey = "defaultAnimationName";
		public string defaultAnimationName { get{ return _defaultAnimationName;} }
		private string _defaultAnimationName;

		public override Dictionary<string, object> SaveToDict()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "Game_ObjectStatusData");
			dict.Merge (true, bodyType.ToGDEDict (bodyTypeKey));
			dict.Merge (true, directionType.ToGDEDict (directionTypeKey));
			dict.Merge (true, isDirectionChangeAvailable.ToGDEDict (isDirectionChangeAvailableKey));
			dict.Merge (true, defaultAnimationName.ToGDEDict (defaultAnimationNameKey));
			return dict;
		} 

		/// <summary>
		/// Empty; the fields are three strings and one bool.
		/// </summary>
		public override void UpdateCustomItems (bool rebuildKeyList)
		{
		} 

		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{ 
			// Set first, because LoadFromSavedData reads under this key.
			_key = dataKey;
			// With no dictionary, only saved data is read. With one, the dictionary values are
			// loaded first and saved data is read after them.
			if (dict == null)
			{
				this.LoadFromSavedData (dataKey);
			} 
			else
			{ 
				dict.TryGetString (bodyTypeKey, out _bodyType); 
				dict.TryGetString (directionTypeKey, out _directionType); 
				dict.TryGetBool (isDirectionChangeAvailableKey, out _isDirectionChangeAvailable); 
				dict.TryGetString (defaultAnimationNameKey, out _defaultAnimationName); 
				this.LoadFromSavedData (dataKey);
			}
		} 

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// Each Get receives the field's current value as its last argument, so values from the
			// dictionary are passed on to it.
			_bodyType = GDEDataManager.GetString (_key, bodyTypeKey, _bodyType);
			_directionType = GDEDataManager.GetString (_key, directionTypeKey, _directionType);
			_isDirectionChangeAvailable = GDEDataManager.GetBool (_key, isDirectionChangeAvailableKey, _isDirectionChangeAvailable);
			_defaultAnimationName = GDEDataManager.GetString (_key, defaultAnimationNameKey, _defaultAnimationName);
		} 
	}
}
