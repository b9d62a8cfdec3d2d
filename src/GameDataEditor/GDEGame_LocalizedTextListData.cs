/*
 * Holds one data item, identified by a key, with five public string-list fields. A list is saved
 * to GDEDataManager only when its matching Set_ method is called; changing a list in place or
 * replacing it does nothing in the manager by itself. LoadFromDict and LoadFromSavedData fill the
 * lists, and the Reset methods restore manager defaults and re-read them. ShallowClone builds a
 * copy with its own list objects under a fresh GUID key.
 */
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	public class GDEGame_LocalizedTextListData : IGDEData
	{
		public GDEGame_LocalizedTextListData (string key) : base (key)
		{
			GDEDataManager.RegisterItem (this.SchemaName(), key);
		}

		private static string koKey = "ko";
		/// <summary>
		/// Public field with no setter: after editing it, call Set_ko to store it. The other four
		/// lists work the same way.
		/// </summary>
		public List<string> ko;

		public void Set_ko()
		{
			GDEDataManager.SetStringList ( _key, koKey, this.ko);
		} 

		private static string jaKey = "ja";
		public List<string> ja;

		public void Set_ja()
		{
			GDEDataManager.SetStringList ( _key, jaKey, this.ja);
		} 

		private static string enKey = "en";
		public List<string> en;

		public void Set_en()
		{
			GDEDataManager.SetStringList ( _key, enKey, this.en);
		} 

		private static string zhchsKey = "zhchs";
		public List<string> zhchs;

		public void Set_zhchs()
		{
			GDEDataManager.SetStringList ( _key, zhchsKey, this.zhchs);
		} 

		private static string zhchtKey = "zhcht";
		public List<string> zhcht;

		public void Set_zhcht()
		{
			GDEDataManager.SetStringList ( _key, zhchtKey, this.zhcht);
		} 

		public override Dictionary<string, object> SaveToDict()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "Game_LocalizedTextList");
			dict.Merge (true, ko.ToGDEDict (koKey));
			dict.Merge (true, ja.ToGDEDict (jaKey));
			dict.Merge (true, en.ToGDEDict (enKey));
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
				// TryGetStringList writes straight into the public fields; LoadFromSavedData then
				// gets these lists as its third argument.
				dict.TryGetStringList (koKey, out ko); 
				dict.TryGetStringList (jaKey, out ja); 
				dict.TryGetStringList (enKey, out en); 
				dict.TryGetStringList (zhchsKey, out zhchs); 
				dict.TryGetStringList (zhchtKey, out zhcht); 
				this.LoadFromSavedData (dataKey);
			}
		} 

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// Each call receives the list currently in the field, and its result replaces the
			// field.
			ko = GDEDataManager.GetStringList (_key, koKey, ko);
			ja = GDEDataManager.GetStringList (_key, jaKey, ja);
			en = GDEDataManager.GetStringList (_key, enKey, en);
			zhchs = GDEDataManager.GetStringList (_key, zhchsKey, zhchs);
			zhcht = GDEDataManager.GetStringList (_key, zhchtKey, zhcht);
		} 

		public GDEGame_LocalizedTextListData ShallowClone()
		{
			var newItemKey = System.Guid.NewGuid().ToString();
			var newData = new GDEGame_LocalizedTextListData(newItemKey);
			// Each list is copied into a new List, so edits to the clone's lists don't reach this
			// item's lists. Each Set_ call then stores the copy under the new key.
			newData.ko = new List<string>(this.ko);
			newData.Set_ko();
			newData.ja = new List<string>(this.ja);
			newData.Set_ja();
			newData.en = new List<string>(this.en);
			newData.Set_en();
			newData.zhchs = new List<string>(this.zhchs);
			newData.Set_zhchs();
			newData.zhcht = new List<string>(this.zhcht);
			newData.Set_zhcht();
			return newData;
		} 

		public GDEGame_LocalizedTextListData DeepClone()
		{ 
			// The elements are strings, so the fresh lists from ShallowClone already make the copy
			// independent, and it is returned as the deep clone.
			return this.ShallowClone ();
		} 

		public void Reset_ko() 
		{
			// The reset comes before Get, so the list read back holds the restored default. The
			// field takes a list from the dictionary rather than going through Set_ko.
			GDEDataManager.ResetToDefault (_key, koKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetStringList(koKey, out ko); 
		}

		public void Reset_ja() 
		{
			GDEDataManager.ResetToDefault (_key, jaKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetStringList(jaKey, out ja); 
		}

		public void Reset_en() 
		{
			GDEDataManager.ResetToDefault (_key, enKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetStringList(enKey, out en); 
		}

		public void Reset_zhchs() 
		{
			GDEDataManager.ResetToDefault (_key, zhchsKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetStringList(zhchsKey, out zhchs); 
		}

		public void Reset_zhcht() 
		{
			GDEDataManager.ResetToDefault (_key, zhchtKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetStringList(zhchtKey, out zhcht); 
		}

		public void ResetAll() 
		{
			GDEDataManager.ResetToDefault(_key, koKey);
			GDEDataManager.ResetToDefault(_key, jaKey);
			GDEDataManager.ResetToDefault(_key, enKey);
			GDEDataManager.ResetToDefault(_key, zhchsKey);
			GDEDataManager.ResetToDefault(_key, zhchtKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			// With every key reset first, LoadFromDict reloads all five lists and then calls
			// LoadFromSavedData.
			this.LoadFromDict(_key, dict);
		} 
	}
}
