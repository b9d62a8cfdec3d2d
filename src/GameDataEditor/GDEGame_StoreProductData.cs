/*
 * Holds one record of the Game_StoreProduct schema, with its store product ID, crown amount and
 * in-app product ID, kept in GDEDataManager under the record's key. Each setter writes to the
 * manager only when the new value differs from the field. LoadFromDict takes the dictionary's
 * values first and then calls LoadFromSavedData, which reads each field from the manager with the
 * current field value as the fallback. SaveToDict builds a dictionary of the three fields tagged
 * with the schema name.
 */
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// A store product: the crowns it gives and the in-app product it unlocks.
	/// </summary>
	public class GDEGame_StoreProductData : IGDEData
	{
		/// <summary>
		/// Registers the key under this schema's name as soon as the object is made, before any
		/// data is loaded into it.
		/// </summary>
		public GDEGame_StoreProductData (string key) : base (key)
		{
			GDEDataManager.RegisterItem (this.SchemaName(), key);
		}

		private static string storeProductIDKey = "storeProductID";
		public string storeProductID 
		{ 
			get{ return _storeProductID;}
			set 
			{
				// Skipping an equal value keeps a repeated assignment from writing to the manager
				// again; the same check guards all three setters.
				if (_storeProductID != value)
				{
					_storeProductID = value;
					 GDEDataManager.SetString (_key, storeProductIDKey, _storeProductID);	
				}
			}
		}
		private string _storeProductID;

		private static string crownAmountKey = "crownAmount";
		public int crownAmount 
		{ 
			get{ return _crownAmount;}
			set 
			{
				if (_crownAmount != value)
				{
					_crownAmount = value;
					 GDEDataManager.SetInt (_key, crownAmountKey, _crownAmount);	
				}
			}
		}
		private int _crownAmount;

		private static string IAPProductIDKey = "IAPProductID";
		public string IAPProductID 
		{ 
			get{ return _IAPProductID;}
			set 
			{
				if (_IAPProductID != value)
				{
					_IAPProductID = value;
					 GDEDataManager.SetString (_key, IAPProductIDKey, _IAPProductID);	
				}
			}
		}
		private string _IAPProductID;

		public override Dictionary<string, object> SaveToDict()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "Game_StoreProduct");
			dict.Merge (true, storeProductID.ToGDEDict (storeProductIDKey));
			dict.Merge (true, crownAmount.ToGDEDict (crownAmountKey));
			dict.Merge (true, IAPProductID.ToGDEDict (IAPProductIDKey));
			return dict;
		} 

		public override void UpdateCustomItems (bool rebuildKeyList)
		{
		} 

		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{ 
			_key = dataKey;
			// With no dictionary, the fields keep whatever they already held, and only the
			// manager's saved values are read over them.
			if (dict == null)
			{
				this.LoadFromSavedData (dataKey);
			} 
			else
			{ 
				dict.TryGetString (storeProductIDKey, out _storeProductID); 
				dict.TryGetInt (crownAmountKey, out _crownAmount); 
				dict.TryGetString (IAPProductIDKey, out _IAPProductID); 
				// Saved data is read after the dictionary, so each dictionary value becomes the
				// fallback passed to the manager rather than the final word.
				this.LoadFromSavedData (dataKey);
			}
		} 

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// The current field is the fallback here, so a key with nothing saved keeps the value
			// from the dictionary or from before.
			_storeProductID = GDEDataManager.GetString (_key, storeProductIDKey, _storeProductID);
			_crownAmount = GDEDataManager.GetInt (_key, crownAmountKey, _crownAmount);
			_IAPProductID = GDEDataManager.GetString (_key, IAPProductIDKey, _IAPProductID);
		} 
	}
}
