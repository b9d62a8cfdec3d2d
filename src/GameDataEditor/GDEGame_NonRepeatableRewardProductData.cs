/*
 * Holds one reward product data item, identified by a key, with an int reward amount and a string
 * product ID, both mirrored in GDEDataManager. Setters write only changed values, the load methods
 * fill the backing fields, and the Reset methods restore defaults before re-reading the item's
 * dictionary.
 */
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	public class GDEGame_NonRepeatableRewardProductData : IGDEData
	{
		public GDEGame_NonRepeatableRewardProductData (string key) : base (key)
		{
			GDEDataManager.RegisterItem (this.SchemaName(), key);
		}

		private static string rewardCrownKey = "rewardCrown";
		public int rewardCrown 
		{ 
			get{ return _rewardCrown;}
			set 
			{
				// Equal values are not sent to SetInt, so assigning the same amount again writes
				// nothing.
				if (_rewardCrown != value)
				{
					_rewardCrown = value;
					 GDEDataManager.SetInt (_key, rewardCrownKey, _rewardCrown);	
				}
			}
		}
		private int _rewardCrown;

		private static string productIDKey = "productID";
		public string productID 
		{ 
			get{ return _productID;}
			set 
			{
				if (_productID != value)
				{
					_productID = value;
					 GDEDataManager.SetString (_key, productIDKey, _productID);	
				}
			}
		}
		private string _productID;

		public override Dictionary<string, object> SaveToDict()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "Game_NonRepeatableRewardProduct");
			dict.Merge (true, rewardCrown.ToGDEDict (rewardCrownKey));
			dict.Merge (true, productID.ToGDEDict (productIDKey));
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
				// Fields read from dict are then passed to LoadFromSavedData as the third argument
				// of GetInt and GetString.
				dict.TryGetInt (rewardCrownKey, out _rewardCrown); 
				dict.TryGetString (productIDKey, out _productID); 
				this.LoadFromSavedData (dataKey);
			}
		} 

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			_rewardCrown = GDEDataManager.GetInt (_key, rewardCrownKey, _rewardCrown);
			_productID = GDEDataManager.GetString (_key, productIDKey, _productID);
		} 

		public GDEGame_NonRepeatableRewardProductData ShallowClone()
		{
			var newItemKey = System.Guid.NewGuid().ToString();
			var newData = new GDEGame_NonRepeatableRewardProductData(newItemKey);
			// A zero reward or null ID equals the new object's starting value and is not written;
			// anything else is stored under the new GUID key.
			newData.rewardCrown = this.rewardCrown;
			newData.productID = this.productID;
			return newData;
		} 

		public GDEGame_NonRepeatableRewardProductData DeepClone()
		{ 
			return this.ShallowClone ();
		} 

		public void Reset_rewardCrown() 
		{
			GDEDataManager.ResetToDefault (_key, rewardCrownKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			// ResetToDefault runs first, so the dictionary read back holds the default amount.
			dict.TryGetInt(rewardCrownKey, out _rewardCrown);
		} 

		public void Reset_productID() 
		{
			GDEDataManager.ResetToDefault (_key, productIDKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(productIDKey, out _productID);
		} 

		public void ResetAll() 
		{
			GDEDataManager.ResetToDefault(_key, productIDKey);
			GDEDataManager.ResetToDefault(_key, rewardCrownKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			// Both keys are reset before this reload, which goes through LoadFromDict and then
			// LoadFromSavedData.
			this.LoadFromDict(_key, dict);
		} 
	}
}
