/*
 * Holds one data item, identified by a key, with five string fields, each mirrored in
 * GDEDataManager. Setters push a changed value to the manager at once. LoadFromDict and
 * LoadFromSavedData fill the backing fields without writing anything. The Reset methods restore
 * manager defaults and re-read the item's dictionary. SaveToDict returns a dictionary tagged with
 * the schema name, and ShallowClone copies the values into a new item under a fresh GUID key.
 */
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	public class GDEGame_LocalizedTextData : IGDEData
	{
		public GDEGame_LocalizedTextData (string key) : base (key)
		{
			// Runs for every instance, including the copies made by ShallowClone, so each new key
			// is registered under this type's schema name.
			GDEDataManager.RegisterItem (this.SchemaName(), key);
		}

		/// <summary>
		/// The same key string names the field in the manager and in the dictionaries used by
		/// SaveToDict and LoadFromDict; the other four fields follow this pattern.
		/// </summary>
		private static string koKey = "ko";
		public string ko 
		{ 
			get{ return _ko;}
			set 
			{
				// String != compares contents, so assigning an equal string, or null over null,
				// makes no SetString call.
				if (_ko != value)
				{
					_ko = value;
					 GDEDataManager.SetString (_key, koKey, _ko);	
				}
			}
		}
		private string _ko;

		private static string enKey = "en";
		public string en 
		{ 
			get{ return _en;}
			set 
			{
				if (_en != value)
				{
					_en = value;
					 GDEDataManager.SetString (_key, enKey, _en);	
				}
			}
		}
		private string _en;

		private static string jaKey = "ja";
		public string ja 
		{ 
			get{ return _ja;}
			set 
			{
				if (_ja != value)
				{
					_ja = value;
					 GDEDataManager.SetString (_key, jaKey, _ja);	
				}
			}
		}
		private string _ja;

		private static string zhchsKey = "zhchs";
		public string zhchs 
		{ 
			get{ return _zhchs;}
			set 
			{
				if (_zhchs != value)
				{
					_zhchs = value;
					 GDEDataManager.SetString (_key, zhchsKey, _zhchs);	
				}
			}
		}
		private string _zhchs;

		private static string zhchtKey = "zhcht";
		public string zhcht 
		{ 
			get{ return _zhcht;}
			set 
			{
				if (_zhcht != value)
				{
					_zhcht = value;
					 GDEDataManager.SetString (_key, zhchtKey, _zhcht);	
				}
			}
		}
		private string _zhcht;

		public override Dictionary<string, object> SaveToDict()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "Game_LocalizedText");
			dict.Merge (true, ko.ToGDEDict (koKey));
			dict.Merge (true, en.ToGDEDict (enKey));
			dict.Merge (true, ja.ToGDEDict (jaKey));
			dict.Merge (true, zhchs.ToGDEDict (zhchsKey));
			dict.Merge (true, zhcht.ToGDEDict (zhchtKey));
			return dict;
		} 

		public override void UpdateCustomItems (bool rebuildKeyList)
		{
		} 

		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{ 
			_key = dataKey;
			if (dict == null)
			{
				this.LoadFromSavedData (dataKey);
			} 
			else
			{ 
				// Fills the backing fields directly, so nothing is written back; LoadFromSavedData
				// then receives these values as its third argument.
				dict.TryGetString (koKey, out _ko); 
				dict.TryGetString (enKey, out _en); 
				dict.TryGetString (jaKey, out _ja); 
				dict.TryGetString (zhchsKey, out _zhchs); 
				dict.TryGetString (zhchtKey, out _zhcht); 
				this.LoadFromSavedData (dataKey);
			}
		} 

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// Each field's current value is passed as the third argument: the dictionary value
			// after LoadFromDict, or whatever the field already held after a direct call.
			_ko = GDEDataManager.GetString (_key, koKey, _ko);
			_en = GDEDataManager.GetString (_key, enKey, _en);
			_ja = GDEDataManager.GetString (_key, jaKey, _ja);
			_zhchs = GDEDataManager.GetString (_key, zhchsKey, _zhchs);
			_zhcht = GDEDataManager.GetString (_key, zhchtKey, _zhcht);
		} 

		public GDEGame_LocalizedTextData ShallowClone()
		{
			var newItemKey = System.Guid.NewGuid().ToString();
			var newData = new GDEGame_LocalizedTextData(newItemKey);
			// The new item's fields start null, so a null source value makes no SetString call;
			// other values are written under the new key.
			newData.ko = this.ko;
			newData.en = this.en;
			newData.ja = this.ja;
			newData.zhchs = this.zhchs;
			newData.zhcht = this.zhcht;
			return newData;
		} 

		public GDEGame_LocalizedTextData DeepClone()
		{ 
			return this.ShallowClone ();
		} 

		public void Reset_ko() 
		{
			// The default is restored before the dictionary is read, so _ko gets the reset value;
			// it is set directly, with no SetString call.
			GDEDataManager.ResetToDefault (_key, koKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(koKey, out _ko);
		} 

		public void Reset_en() 
		{
			GDEDataManager.ResetToDefault (_key, enKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(enKey, out _en);
		} 

		public void Reset_ja() 
		{
			GDEDataManager.ResetToDefault (_key, jaKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(jaKey, out _ja);
		} 

		public void Reset_zhchs() 
		{
			GDEDataManager.ResetToDefault (_key, zhchsKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(zhchsKey, out _zhchs);
		} 

		public void Reset_zhcht() 
		{
			GDEDataManager.ResetToDefault (_key, zhchtKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(zhchtKey, out _zhcht);
		} 

		public void ResetAll() 
		{
			GDEDataManager.ResetToDefault(_key, koKey);
			GDEDataManager.ResetToDefault(_key, enKey);
			GDEDataManager.ResetToDefault(_key, jaKey);
			GDEDataManager.ResetToDefault(_key, zhchsKey);
			GDEDataManager.ResetToDefault(_key, zhchtKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			// All five keys are reset before this single reload, which also calls
			// LoadFromSavedData.
			this.LoadFromDict(_key, dict);
		} 
	}
}
