/*
 * Caches one "Game_SaveData" record with a single bool, registered under the constructor's key.
 * The property has no setter, so only the two loaders change it.
 */
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// The player's game settings kept with the save: whether teatime (the hint board) is on.
	/// </summary>
	public class GDEGame_SaveDataData : IGDEData
	{
		public GDEGame_SaveDataData (string key) : base (key)
		{
			GDEDataManager.RegisterItem (this.SchemaName(), key);
		}

		private static string isUsingTeatimeKey = "isUsingTeatime";
		public bool isUsingTeatime { get{ return _isUsingTeatime;} }
		private bool _isUsingTeatime;

		public override Dictionary<string, object> SaveToDict()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "Game_SaveData");
			dict.Merge (true, isUsingTeatime.ToGDEDict (isUsingTeatimeKey));
			return dict;
		} 

		public override void UpdateCustomItems (bool rebuildKeyList)
		{
		} 

		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{ 
			_key = dataKey;
			// With no dictionary, only saved data is read. With one, the dictionary value is
			// loaded first and saved data is read after it.
			if (dict == null)
			{
				this.LoadFromSavedData (dataKey);
			} 
			else
			{ 
				dict.TryGetBool (isUsingTeatimeKey, out _isUsingTeatime); 
				this.LoadFromSavedData (dataKey);
			}
		} 

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			_isUsingTeatime = GDEDataManager.GetBool (_key, isUsingTeatimeKey, _isUsingTeatime);
		} 
	}
}
