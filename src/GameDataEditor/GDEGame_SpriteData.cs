/*
 * Caches one "Game_Sprite" record, a single path string, under the key the constructor registers
 * for the schema. A changed path is written to GDEDataManager at once; the loaders read it from a
 * dictionary, then from saved data.
 */
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// A sprite of the game by its Resources path.
	/// </summary>
	public class GDEGame_SpriteData : IGDEData
	{
		public GDEGame_SpriteData (string key) : base (key)
		{
			GDEDataManager.RegisterItem (this.SchemaName(), key);
		}

		private static string pathKey = "path";
		public string path 
		{ 
			get{ return _path;}
			set 
			{
				// Assigning the same path writes nothing.
				if (_path != value)
				{
					_path = value;
					 GDEDataManager.SetString (_key, pathKey, _path);	
				}
			}
		}
		private string _path;

		public override Dictionary<string, object> SaveToDict()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "Game_Sprite");
			dict.Merge (true, path.ToGDEDict (pathKey));
			return dict;
		} 

		public override void UpdateCustomItems (bool rebuildKeyList)
		{
		} 

		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{ 
			_key = dataKey;
			// With no dictionary, only saved data is read.
			if (dict == null)
			{
				this.LoadFromSavedData (dataKey);
			} 
			else
			{ 
				dict.TryGetString (pathKey, out _path); 
				this.LoadFromSavedData (dataKey);
			}
		} 

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			_path = GDEDataManager.GetString (_key, pathKey, _path);
		} 
	}
}
