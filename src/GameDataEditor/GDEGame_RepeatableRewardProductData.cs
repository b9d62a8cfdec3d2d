/*
 * Caches one "Game_RepeatableRewardProduct" record, an int crown count and a product id, under the
 * key the constructor registers for the schema. Changed values are written to GDEDataManager by
 * the setters; the loaders fill the fields from a dictionary, then from GDEDataManager.
 */
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// A reward product that can be received again, such as a watched ad.
	/// </summary>
	public class GDEGame_RepeatableRewardProductData : IGDEData
	{
		public GDEGame_RepeatableRewardProductData (string key) : base (key)
		{
			GDEDataManager.RegisterItem (this.SchemaName(), key);
		}

		private static string rewardCrownKey = "rewardCrown";
		public int rewardCrown 
		{ 
			get{ return _rewardCrown;}
			set 
			{
				// Equal values are skipped, so no write happens.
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
			dict.Add ("_gdeSchema", "Game_RepeatableRewardProduct");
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
			// With no dictionary, only saved data is read. With one, the dictionary fills the
			// fields first.
			if (dict == null)
			{
				this.LoadFromSavedData (dataKey);
			} 
			else
			{ 
				dict.TryGetInt (rewardCrownKey, out _rewardCrown); 
				dict.TryGetString (productIDKey, out _productID); 
				this.LoadFromSavedData (dataKey);
			}
		} 

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// Each Get receives the field's current value as its last argument.
			_rewardCrown = GDEDataManager.GetInt (_key, rewardCrownKey, _rewardCrown);
			_productID = GDEDataManager.GetString (_key, productIDKey, _productID);
		} 
	}
}
