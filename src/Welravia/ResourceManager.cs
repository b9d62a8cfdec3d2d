using System.Collections.Generic;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Loads resources by folder and name, keeping those with a lifetime, and reads the game's
    /// localized texts and sprites by their data keys.
    /// </summary>
    public static class ResourceManager
    {
        /// <summary>
        /// How long a loaded resource is kept: not at all, for the game, or for the world.
        /// </summary>
        public enum CacheLifeTime
        {
            None,
            Game,
            World,
        }

        static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        public static T Load<T>(string folder, string name, CacheLifeTime lifeTime) where T : Object
        {
            var path = folder + name;
            if (lifeTime != CacheLifeTime.None && _cache.TryGetValue(path, out var cached) && cached is T t) return t;
            var resource = Resources.Load<T>(path);
            if (resource == null) Debug.LogWarning("[ResourceManager] No resource " + path);
            else if (lifeTime != CacheLifeTime.None) _cache[path] = resource;
            return resource;
        }

        /// <summary>
        /// The text of the item in the current language; English for a language it does not hold.
        /// </summary>
        public static string GetLocalizedText(string gdeKey)
        {
            var text = new GDEGame_LocalizedTextData(gdeKey);
            switch (Localization.Language)
            {
                case "kr":
                case "ko":
                    return text.ko;
                case "ja":
                    return text.ja;
                case "zhchs":
                    return text.zhchs;
                case "zhcht":
                    return text.zhcht;
                default:
                    return text.en;
            }
        }

        public static Sprite GetSpriteByGDEKey(string gdeKey, CacheLifeTime lifeTime)
        {
            return Load<Sprite>(string.Empty, new GDEGame_SpriteData(gdeKey).path, lifeTime);
        }
    }
}
