/*
 * Runs the game-wide flow on the event aggregator. Setup subscribes handlers for status changes,
 * scene transitions and data commands, which keep their state in this controller and in the
 * injected GameManager view model. A status change pushes the old status on a stack so it can be
 * restored, and reaching Normal runs the queued actions. A scene transition goes through
 * LoadingScene, which hands on to the requested scene; the status moves to MainMenu or Normal only
 * when that scene reports it has loaded.
 */
namespace Welravia
{
    using System.Collections.Generic;
    using CodeStage.AntiCheat.ObscuredTypes;
    using GameDataEditor;
    using PixelCrushers.DialogueSystem;
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;
    using UniRx;
    using UnityEngine;

    /// <summary>
    /// Keeps the game status, runs the actions waiting for Normal, takes scene transitions through
    /// the loading scene, and loads, saves and resets the game's data.
    /// </summary>
    public class GameManagerController : Controller
    {
        /// <summary>
        /// The single prefs key holding the dialogue system's save data; LoadAllData, SaveAllData
        /// and ResetAllData all use it.
        /// </summary>
        public const string KEY_DS_DATA = "Key_DSData";

        /// <summary>
        /// Filled only by GameStatusChangeCommand; going back pops without pushing. Example: from
        /// MainMenu, a change to Normal pushes MainMenu, and going back restores MainMenu and
        /// leaves the stack empty again.
        /// </summary>
        readonly Stack<GameStatus> _prevStatusStack = new Stack<GameStatus>();
        readonly List<NormalStatusActionInfo> _normalStatusActions = new List<NormalStatusActionInfo>();
        /// <summary>
        /// Holds one pending scene. A second transition before the first finishes replaces it, so
        /// only the later scene triggers the status change.
        /// </summary>
        string _transitionSceneName;

        [Inject("GameManager")]
        public GameManagerViewModel GameManager { get; set; }

        public override ViewModel CreateEmpty()
        {
            return new GameManagerViewModel(EventAggregator);
        }

        public virtual GameManagerViewModel CreateGameManager()
        {
            return (GameManagerViewModel)Create("GameManager");
        }

        public override void Setup()
        {
            base.Setup();
            // The language the player picked is read back when the game starts.
            if (ObscuredPrefs.HasKey("Key_Language"))
                Localization.Language = ObscuredPrefs.GetString("Key_Language");
            OnEvent<GameStatusChangeCommand>().Subscribe(command =>
            {
                _prevStatusStack.Push(GameManager.GameStatus);
                ChangeStatus(command.NextStatus);
            });
            OnEvent<GameStatusChangeToPrevStatusCommand>().Subscribe(command =>
            {
                // An empty stack only logs a warning, and the status stays as it is.
                if (_prevStatusStack.Count == 0)
                {
                    Debug.LogWarning("No status to go back to. prevPopupType : " + command.PrevPopupType);
                    return;
                }
                ChangeStatus(_prevStatusStack.Pop());
            });
            OnEvent<AddActionToNormalStatusActionCommand>().Subscribe(command => _normalStatusActions.Add(command.NormalStatusActionInfo));
            // Any CollectionType other than Character removes from ItemCollection; removing an
            // object that is not in the list changes nothing.
            OnEvent<RemoveItemInGameManagerCollectionCommand>().Subscribe(command =>
                (command.CollectionType == CollectionType.Character ? GameManager.CharacterCollection : GameManager.ItemCollection).Remove(command.Item));
            OnEvent<SceneTransitionCommand>().Subscribe(SceneTransition);
            OnEvent<SceneLoaderEvent>().Where(e => e.State == SceneState.Loaded).Subscribe(SceneLoaded);
            // The store starts with the game.
            OnEvent<KernelLoadedEvent>().Subscribe(_ =>
            {
                new IAPHelper();
                LoadAllData();
            });
            OnEvent<LoadAllDataCommand>().Subscribe(_ => LoadAllData());
            OnEvent<SaveAllDataCommand>().Subscribe(_ => SaveAllData());
            OnEvent<ResetAllDataCommand>().Subscribe(ResetAllData);
        }

        /// <summary>
        /// Sets the status and announces it; when it becomes Normal, the waiting actions run once.
        /// </summary>
        public virtual void ChangeStatus(GameStatus nextStatus)
        {
            // Read before the assignment so the event can carry both the old and the new value.
            var prevStatus = GameManager.GameStatus;
            GameManager.GameStatus = nextStatus;
            Debug.LogFormat("[GameStatusChanged] {0} -> {1}", prevStatus, nextStatus);
            Publish(new GameStatusChangedEvent { Status = nextStatus, PrevStatus = prevStatus });
            if (nextStatus != GameStatus.Normal) return;
            // The queue is copied and cleared before any action runs. The list is therefore not
            // modified while it is being enumerated, and actions added by the running ones wait
            // for a later Normal.
            var actions = _normalStatusActions.ToArray();
            _normalStatusActions.Clear();
            foreach (var info in actions)
            {
                Debug.Log("[NormalStatusAction] " + info.NormalStatusActionType);
                info.Action();
            }
        }

        public virtual void SceneTransition(SceneTransitionCommand command)
        {
            Debug.LogFormat("[SceneTransition] {0} -> {1}", command.UnloadSceneName, command.LoadSceneName);
            if (!string.IsNullOrEmpty(command.UnloadSceneName))
                Publish(new UnloadSceneCommand { SceneName = command.UnloadSceneName });
            // The Lua variable gets the target scene, not LoadingScene, before any loading starts.
            DialogueLua.SetVariable("CurSceneName", command.LoadSceneName);
            _transitionSceneName = command.LoadSceneName;
            Publish(new LoadSceneCommand
            {
                SceneName = "LoadingScene",
                Settings = new LoadingSceneSettings
                {
                    prevSceneName = command.UnloadSceneName,
                    nextSceneName = command.LoadSceneName,
                    loadingType = command.LoadingType,
                    sceneSettings = command.SceneSettings
                }
            });
        }

        /// <summary>
        /// The loading scene hands on to the next scene; once a transition's scene is in, the game
        /// is at the main menu or in play.
        /// </summary>
        public virtual void SceneLoaded(SceneLoaderEvent e)
        {
            // A loaded LoadingScene asks for the real scene with its settings, then unloads itself
            // by its loaded name.
            var loadingScene = e.SceneRoot as LoadingScene;
            if (loadingScene != null)
            {
                Publish(new LoadSceneCommand { SceneName = loadingScene.Settings.nextSceneName, Settings = loadingScene.Settings.sceneSettings });
                Publish(new UnloadSceneCommand { SceneName = e.Name });
            }
            else if (e.Name == _transitionSceneName)
            {
                _transitionSceneName = null;
                // Only MainMenuScene sets MainMenu; every other transition target sets Normal and
                // so runs the queued actions.
                ChangeStatus(e.Name == "MainMenuScene" ? GameStatus.MainMenu : GameStatus.Normal);
            }
        }

        /// <summary>
        /// Applies the saved story state, when there is one.
        /// </summary>
        public virtual void LoadAllData()
        {
            // Without the key nothing is applied, but Completed is still published.
            if (ObscuredPrefs.HasKey(KEY_DS_DATA))
                PersistentDataManager.ApplySaveData(ObscuredPrefs.GetString(KEY_DS_DATA));
            Debug.Log("[LoadAllData] Completed");
            Publish(new LoadGameDataEvent { State = LoadGameDataEventState.Completed });
        }

        public virtual void SaveAllData()
        {
            // Dialogue data goes to prefs first, then the game data is saved.
            ObscuredPrefs.SetString(KEY_DS_DATA, PersistentDataManager.GetSaveData());
            GDEDataManager.Save();
            Debug.Log("[SaveAllData] Completed");
        }

        public virtual void ResetAllData(ResetAllDataCommand command)
        {
            // Removes the dialogue save key, clears the saved game data and reverts the dialogue
            // database to its defaults, whatever DebugMode is.
            ObscuredPrefs.DeleteKey(KEY_DS_DATA);
            GDEDataManager.ClearSaved();
            DialogueManager.ResetDatabase(DatabaseResetOptions.RevertToDefault);
            Debug.Log("[ResetAllData] debugMode : " + command.DebugMode);
            Publish(new ResetGameDataCommand());
        }
    }
}
