using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;

namespace Welravia
{
    public static partial class MMTools
    {
        /// <summary>
        /// The game manager view model registered as "GameManager"; null before the kernel loads.
        /// </summary>
        public static GameManagerViewModel GameManager
        {
            get { return uFrame.Kernel.uFrameKernel.Container.Resolve<GameManagerViewModel>("GameManager"); }
        }

        public static bool IsInternetConnected()
        {
            return UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable;
        }

        /// <summary>
        /// The player's view among the game manager's characters; null when there is none.
        /// </summary>
        public static BasePlayerView Player
        {
            get { return GameManager.CharacterCollection.Where(go => go != null).Select(go => go.GetComponent<BasePlayerView>()).FirstOrDefault(view => view != null); }
        }

        /// <summary>
        /// A character or an item by its name from the game manager's collections; other objects
        /// by their name in the loaded scenes.
        /// </summary>
        public static GameObject GetObject(ObjectType type, string name)
        {
            var collection = type == ObjectType.Character ? GameManager.CharacterCollection : type == ObjectType.Item ? GameManager.ItemCollection : null;
            if (collection == null) return GameObject.Find(name);
            return collection.FirstOrDefault(go => go != null && go.name == name);
        }

        /// <summary>
        /// The time left, on the clock, of a period of the minutes begun at start; negative once over.
        /// </summary>
        public static System.TimeSpan GetTimeRemainingTimespan(System.DateTime start, int minutes)
        {
            return start.AddMinutes(minutes) - System.DateTime.Now;
        }

        public static bool IsTimeOver(System.DateTime start, int minutes)
        {
            return GetTimeRemainingTimespan(start, minutes) <= System.TimeSpan.Zero;
        }

        public static bool IsNullOrEmptyOrNil(string value)
        {
            return value.IsNullOrEmptyOrNil();
        }

        public static T ConvertStringToEnum<T>(string value)
        {
            return value.ConvertStringToEnum<T>();
        }

        /// <summary>
        /// Endings are the quests of the "Ending" group; each one that succeeded counts once.
        /// </summary>
        public static int GetEndingCount()
        {
            return DialogueManager.MasterDatabase.items.Count(item =>
                DialogueLua.GetQuestField(item.Name, "Group").AsString == DSHelper.EndingGroup &&
                QuestLog.GetQuestState(item.Name) == QuestState.Success);
        }

        public static string GetGameVersion()
        {
            return Application.version;
        }

        /// <summary>
        /// Opens the game's page in the store, where it can be rated.
        /// </summary>
        public static void GoToRateApp()
        {
            Application.OpenURL("market://details?id=" + Application.identifier);
        }
    }
}
