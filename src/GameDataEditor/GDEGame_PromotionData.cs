/*
 * Caches one "Game_Promotion" record in private fields, under the key the constructor registers
 * for the schema. Each of the six setters, when the value differs, stores it in its field and then
 * writes it to GDEDataManager under the item key and that field's name. LoadFromDict fills the
 * fields from a dictionary when one is given and then calls LoadFromSavedData to read each from
 * GDEDataManager. SaveToDict builds a dictionary from the cached fields, tagged with the schema
 * name.
 */
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// A timed promotion: the ObscuredPrefs key of its start date, how long it runs, the product it
	/// grants and the store products it sells, compares with and counts as bought.
	/// </summary>
	public class GDEGame_PromotionData : IGDEData
	{
		public GDEGame_PromotionData (string key) : base (key)
		{
			GDEDataManager.RegisterItem (this.SchemaName(), key);
		}

		/// <summary>
		/// This name ends in "KeyKey" because the stored field is itself a key; the string here is
		/// the field name, not the ObscuredPrefs key.
		/// </summary>
		private static string promotionStartDateOPKeyKey = "promotionStartDateOPKey";
		public string promotionStartDateOPKey 
		{ 
			get{ return _promotionStartDateOPKey;}
			set 
			{
				// Equal values are skipped, so assigning the current value writes nothing.
				if (_promotionStartDateOPKey != value)
				{
					_promotionStartDateOPKey = value;
					 GDEDataManager.SetString (_key, promotionStartDateOPKeyKey, _promotionStartDateOPKey);	
				}
			}
		}
		/// <summary>
		/// The getter returns this cached copy and never reads GDEDataManager.
		/// </summary>
		private string _promotionStartDateOPKey;

		/// <summary>
		/// Minutes, as an int; the same field name also appears in Game_CrownEvent.
		/// </summary>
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

		private static string promotionStoreProductIDKey = "promotionStoreProductID";
		public string promotionStoreProductID 
		{ 
			get{ return _promotionStoreProductID;}
			set 
			{
				if (_promotionStoreProductID != value)
				{
					_promotionStoreProductID = value;
					 GDEDataManager.SetString (_key, promotionStoreProductIDKey, _promotionStoreProductID);	
				}
			}
		}
		private string _promotionStoreProductID;

		private static string comparisonStoreProductIDKey = "comparisonStoreProductID";
		public string comparisonStoreProductID 
		{ 
			get{ return _comparisonStoreProductID;}
			set 
			{
				if (_comparisonStoreProductID != value)
				{
					_comparisonStoreProductID = value;
					 GDEDataManager.SetString (_key, comparisonStoreProductIDKey, _comparisonStoreProductID);	
				}
			}
		}
		private string _comparisonStoreProductID;

		private static string compatibilityStoreProductIDKey = "compatibilityStoreProductID";
		public string compatibilityStoreProductID 
		{ 
			get{ return _compatibilityStoreProductID;}
			set 
			{
				if (_compatibilityStoreProductID != value)
				{
					_compatibilityStoreProductID = value;
					 GDEDataManager.SetString (_key, compatibilityStoreProductIDKey, _compatibilityStoreProductID);	
				}
			}
		}
		private string _compatibilityStoreProductID;

		/// <summary>
		/// Reads only the cached fields, so a value changed in GDEDataManager by other code appears
		/// here only after a reload.
		/// </summary>
		public override Dictionary<string, object> SaveToDict()
		{
			var dict = new Dictionary<string, object> ();
			dict.Add ("_gdeSchema", "Game_Promotion");
			dict.Merge (true, promotionStartDateOPKey.ToGDEDict (promotionStartDateOPKeyKey));
			dict.Merge (true, periodMinute.ToGDEDict (periodMinuteKey));
			dict.Merge (true, productID.ToGDEDict (productIDKey));
			dict.Merge (true, promotionStoreProductID.ToGDEDict (promotionStoreProductIDKey));
			dict.Merge (true, comparisonStoreProductID.ToGDEDict (comparisonStoreProductIDKey));
			dict.Merge (true, compatibilityStoreProductID.ToGDEDict (compatibilityStoreProductIDKey));
			return dict;
		} 

		/// <summary>
		/// Empty; every field of this schema is a plain string or int.
		/// </summary>
		public override void UpdateCustomItems (bool rebuildKeyList)
		{
		} 

		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{ 
			// Set before either branch, because LoadFromSavedData and later setters address this
			// key.
			_key = dataKey;
			// With no dictionary, only saved data is read. With one, the dictionary fills the
			// fields and saved data is read after it.
			if (dict == null)
			{
				this.LoadFromSavedData (dataKey);
			} 
			else
			{ 
				dict.TryGetString (promotionStartDateOPKeyKey, out _promotionStartDateOPKey); 
				dict.TryGetInt (periodMinuteKey, out _periodMinute); 
				dict.TryGetString (productIDKey, out _productID); 
				dict.TryGetString (promotionStoreProductIDKey, out _promotionStoreProductID); 
				dict.TryGetString (comparisonStoreProductIDKey, out _comparisonStoreProductID); 
				dict.TryGetString (compatibilityStoreProductIDKey, out _compatibilityStoreProductID); 
				this.LoadFromSavedData (dataKey);
			}
		} 

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// Each Get receives the field's current value as its last argument.
			_promotionStartDateOPKey = GDEDataManager.GetString (_key, promotionStartDateOPKeyKey, _promotionStartDateOPKey);
			_periodMinute = GDEDataManager.GetInt (_key, periodMinuteKey, _periodMinute);
			_productID = GDEDataManager.GetString (_key, productIDKey, _productID);
			_promotionStoreProductID = GDEDataManager.GetString (_key, promotionStoreProductIDKey, _promotionStoreProductID);
			_comparisonStoreProductID = GDEDataManager.GetString (_key, comparisonStoreProductIDKey, _comparisonStoreProductID);
			_compatibilityStoreProductID = GDEDataManager.GetString (_key, compatibilityStoreProductIDKey, _compatibilityStoreProductID);
		} 
	}
}
