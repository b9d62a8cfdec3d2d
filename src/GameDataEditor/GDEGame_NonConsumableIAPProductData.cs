/*
 * Holds one product data item, identified by a key, with an int cost and two string fields, each
 * mirrored in GDEDataManager. The setters write a changed value through SetInt or SetString, while
 * LoadFromDict and LoadFromSavedData fill the backing fields without writing. The Reset methods
 * restore defaults and re-read them. SaveToDict produces a dictionary tagged with the schema name,
 * and both ShallowClone and DeepClone return a copy under a fresh GUID key.
 */
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	public class GDEGame_NonConsumableIAPProductData : IGDEData
	{
		public GDEGame_NonConsumableIAPProductData (string key) : base (key)
		{
			GDEDataManager.RegisterItem (this.SchemaName(), key);
		}

		private static string purchaseCostKey = "purchaseCost";
		public int purchaseCost 
		{ 
			get{ return _purchaseCost;}
			set 
			{
				// Ints compare by value, so setting the same cost makes no SetInt call.
				if (_purchaseCost != value)
				{
					_purchaseCost = value;
					 GDEDataManager.SetInt (_key, purchaseCostKey, _purchaseCost);	
				}
			}
		}
		private int _purchaseCost;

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

		private static string descriptionKey = "description";
		public string description 
		{ 
			get{ return _description;}
			set 
			{
				if (_description != value)
				{
					_description = value;
					 GDEDataManager.SetString (_key, descriptionKey, _description);	
				}
			}
		}
		private string _description;

		public override Dictionary<string, object> SaveToDict()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "Game_NonConsumableIAPProduct");
			dict.Merge (true, purchaseCost.ToGDEDict (purchaseCostKey));
			dict.Merge (true, productID.ToGDEDict (productIDKey));
			dict.Merge (true, description.ToGDEDict (descriptionKey));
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
				// TryGetInt writes straight into _purchaseCost; LoadFromSavedData then gets that
				// value as GetInt's third argument.
				dict.TryGetInt (purchaseCostKey, out _purchaseCost); 
				dict.TryGetString (productIDKey, out _productID); 
				dict.TryGetString (descriptionKey, out _description); 
				this.LoadFromSavedData (dataKey);
			}
		} 

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			_purchaseCost = GDEDataManager.GetInt (_key, purchaseCostKey, _purchaseCost);
			_productID = GDEDataManager.GetString (_key, productIDKey, _productID);
			_description = GDEDataManager.GetString (_key, descriptionKey, _description);
		} 

		public GDEGame_NonConsumableIAPProductData ShallowClone()
		{
			var newItemKey = System.Guid.NewGuid().ToString();
			var newData = new GDEGame_NonConsumableIAPProductData(newItemKey);
			// The clone's fields start at 0 and null, so a zero cost or a null string is not
			// written for the new key. Other values go through the setters to the manager.
			newData.purchaseCost = this.purchaseCost;
			newData.productID = this.productID;
			newData.description = this.description;
			return newData;
		} 

		public GDEGame_NonConsumableIAPProductData DeepClone()
		{ 
			// Every field is an int or a string, so the shallow copy serves as the deep copy.
			var newData = this.ShallowClone ();
			return newData;
		} 

		public void Reset_purchaseCost() 
		{
			GDEDataManager.ResetToDefault (_key, purchaseCostKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			// Reading after ResetToDefault gives the restored cost, which is set directly on the
			// field with no SetInt call.
			dict.TryGetInt(purchaseCostKey, out _purchaseCost);
		} 

		public void Reset_productID() 
		{
			GDEDataManager.ResetToDefault (_key, productIDKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(productIDKey, out _productID);
		} 

		public void Reset_description() 
		{
			GDEDataManager.ResetToDefault (_key, descriptionKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(descriptionKey, out _description);
		} 

		public void ResetAll() 
		{
			// The three resets run in a different order from the declarations, but all finish
			// before the single Get and LoadFromDict reload.
			GDEDataManager.ResetToDefault(_key, productIDKey);
			GDEDataManager.ResetToDefault(_key, descriptionKey);
			GDEDataManager.ResetToDefault(_key, purchaseCostKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			this.LoadFromDict(_key, dict);
		} 
	}
}
