using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Loads the game's resources by folder and name, and sprites through their Sprite records.
    /// </summary>
    public static class ResourceManager
    {
        /// <summary>
        /// How long a loaded resource is meant to stay cached.
        /// </summary>
        public enum CacheLifeTime
        {
            None,
            World,
            Game,
        }

        public static T Load<T>(string folder, string name, CacheLifeTime cacheLifeTime) where T : Object
        {
            return Resources.Load<T>(folder + name);
        }

        /// <summary>
        /// The sprite at the path that the Sprite record with this key names.
        /// </summary>
        public static Sprite GetSpriteByGDEKey(string key, CacheLifeTime cacheLifeTime)
        {
            Dictionary<string, object> data;
            string path = null;
            if (GDEDataManager.Get(key, out data)) data.TryGetString("path", out path);
            return path == null ? null : Resources.Load<Sprite>(path);
        }
    }
}
