/*
 * Holds one data item, identified by a key, with three string fields (message and two comment
 * fields), each mirrored in GDEDataManager. Setters write only changed values to the manager, and
 * the load methods fill the backing fields without writing. The Reset methods restore one or all
 * fields to their defaults and re-read them. ShallowClone copies the values into a new item under
 * a fresh GUID key.
 */
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
	public class GDEGame_MinigameMessageData : IGDEData
	{
		public GDEGame_MinigameMessageData (string key) : base (key)
		{
			GDEDataManager.RegisterItem (this.SchemaName(), key);
		}

		private static string messageKey = "message";
		public string message 
		{ 
			get{ return _message;}
			set 
			{
				// Skips the SetString call when the new string equals the current one, null
				// included.
				if (_message != value)
				{
					_message = value;
					 GDEDataManager.SetString (_key, messageKey, _message);	
				}
			}
		}
		private string _message;

		private static string commentsKey = "comments";
		public string comments 
		{ 
			get{ return _comments;}
			set 
			{
				if (_comments != value)
				{
					_comments = value;
					 GDEDataManager.SetString (_key, commentsKey, _comments);	
				}
			}
		}
		private string _comments;

		private static string comments2Key = "comments2";
		public string comments2 
		{ 
			get{ return _comments2;}
			set 
			{
				if (_comments2 != value)
				{
					_comments2 = value;
					 GDEDataManager.SetString (_key, comments2Key, _comments2);	
				}
			}
		}
		private string _comments2;

		public override Dictionary<string, object> SaveToDict()
		{
			var dict = new Dictionary<string, object> ();
			// The schema entry names the item type; each field's ToGDEDict result is then merged
			// in using that field's key string.
			dict.Add ("_gdeSchema", "Game_MinigameMessage");
			dict.Merge (true, message.ToGDEDict (messageKey));
			dict.Merge (true, comments.ToGDEDict (commentsKey));
			dict.Merge (true, comments2.ToGDEDict (comments2Key));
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
				// Dictionary values are read into the backing fields first. LoadFromSavedData then
				// runs with them as the third argument of each GetString.
				dict.TryGetString (messageKey, out _message); 
				dict.TryGetString (commentsKey, out _comments); 
				dict.TryGetString (comments2Key, out _comments2); 
				this.LoadFromSavedData (dataKey);
			}
		} 

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			_message = GDEDataManager.GetString (_key, messageKey, _message);
			_comments = GDEDataManager.GetString (_key, commentsKey, _comments);
			_comments2 = GDEDataManager.GetString (_key, comments2Key, _comments2);
		} 

		public GDEGame_MinigameMessageData ShallowClone()
		{
			var newItemKey = System.Guid.NewGuid().ToString();
			var newData = new GDEGame_MinigameMessageData(newItemKey);
			// The new item's fields start null, so a null source value causes no SetString call;
			// all other values are written under the new key.
			newData.message = this.message;
			newData.comments = this.comments;
			newData.comments2 = this.comments2;
			return newData;
		} 

		public GDEGame_MinigameMessageData DeepClone()
		{ 
			return this.ShallowClone ();
		} 

		public void Reset_message() 
		{
			GDEDataManager.ResetToDefault (_key, messageKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			// Reads after ResetToDefault so _message takes the restored value. The setter is
			// bypassed, so nothing is written back.
			dict.TryGetString(messageKey, out _message);
		} 

		public void Reset_comments() 
		{
			GDEDataManager.ResetToDefault (_key, commentsKey);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(commentsKey, out _comments);
		} 

		public void Reset_comments2() 
		{
			GDEDataManager.ResetToDefault (_key, comments2Key);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(comments2Key, out _comments2);
		} 

		public void ResetAll() 
		{
			GDEDataManager.ResetToDefault(_key, messageKey);
			GDEDataManager.ResetToDefault(_key, commentsKey);
			GDEDataManager.ResetToDefault(_key, comments2Key);
			Dictionary<string,object> dict;
			GDEDataManager.Get(_key, out dict);
			this.LoadFromDict(_key, dict);
		} 
	}
}
