/*
 * Trigger box under a portal view that moves the player to another level when a collider comes
 * close to the portal. Entering the box arms the portal only if the game status is Normal at that
 * moment. While a collider stays inside and its parent is within 0.6 units of the portal, the
 * portal fires once and then latches until the next enter. Inner portals pick a next level and
 * publish a scene transition. With several candidate levels, the first one whose Lua
 * SceneLoadCondition is true wins.
 */
using UnityEngine;
using uFrame;
using uFrame.MVVM;
using System;
using UniRx;
using uFrame.MVVM.ViewModels;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    /// <summary>
    /// Base portal trigger box vc.
    /// </summary>
    public class BasePortalTriggerBoxVC : BasePortalTriggerBoxVCBase
    {
        /// <summary>
        /// Filled lazily by the BasePortalView property.
        /// </summary>
        BasePortalView _basePortalView;
        /// <summary>
        /// World-unit distance in 2D between the collider's parent and the portal view.
        /// </summary>
        const float _operatingDistance = 0.6f;
        bool _eventCondition;
        bool _canShowTriggerIcon;
        /// <summary>
        /// Latch that blocks firing. Any enter in Normal status clears it, and it is set after the
        /// portal fires or when entered outside Normal status.
        /// </summary>
        bool _isPortalUsed;

        /// <summary>
        /// Gets the base portal view.
        /// </summary>
        /// <value>The base portal view.</value>
        public BasePortalView BasePortalView
        {
            get
            {
                // Looks up the parent view once and reuses it afterwards.
                if ( _basePortalView == null )
                {
                    _basePortalView = transform.GetComponentInParent<BasePortalView>();
                }
                return _basePortalView;
            }
        }

        /// <summary>
        /// Awake this instance.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            View = transform.GetComponentInParent<BasePortalView>();
            if ( View == null )
            {
                Debug.LogError( "Could not find OZTeleportView in parent" );
            }
        }

        void OnTriggerEnter2D ( Collider2D col )
        {
            Debug.Log( $"OnTriggerEnter2D : {col.name}" );
            // Entering during a non-Normal status keeps the portal from firing until a later enter
            // happens in Normal status.
            if ( MMTools.GameManager.GameStatus == GameStatus.Normal )
            {
                _isPortalUsed = false;
            }
            else
            {
                _isPortalUsed = true;
            }
            Debug.LogFormat( "{0} isPortalUsed : {1}, IsUnlocked : {2}", BasePortal.Name, _isPortalUsed, BasePortal.IsUnlocked );
        }

        void OnTriggerStay2D ( Collider2D col )
        {
            if ( _isPortalUsed == false && BasePortal.IsUnlocked == true )
            {
                // Measures from the collider's parent, so the collider object must have a parent
                // transform.
                float distance = Vector2.Distance( col.transform.parent.position, BasePortalView.transform.position );
                if ( distance < _operatingDistance )
                {
                    if ( BasePortal.Type == PortalType.Inner )
                    {
                        GoToNextLevel();
                    }
                    else
                    {
                        TransitionLevelForOuterLevel();
                    }
                    // Set after either branch, so the portal fires once per enter, even when
                    // GoToNextLevel returned early with no level.
                    _isPortalUsed = true;
                }
            }
        }

        void GoToNextLevel ()
        {
            Debug.Log( "[GoToNextLevel]" );
            string nextLevelName = GetNextLevel();
            Debug.Log( $"nextLevelName : {nextLevelName}" );
            // Zero collections, or no condition that holds, gives null here and no transition.
            if ( string.IsNullOrEmpty( nextLevelName ) == true )
            {
                Debug.LogError( "nextscene is null, should check nextscene" );
                return;
            }
            TransitionLevelForInnerPortal( nextLevelName );
        }

        void TransitionLevelForInnerPortal ( string nextLevelName )
        {
            Debug.Log( $"[TransitionLevelForInnerPortal] {nextLevelName}" );
            // Requires a LevelScene in the loaded scenes. Its sceneName is the scene that gets
            // unloaded.
            string currentSceneName = FindObjectOfType<LevelScene>().sceneName;
            // For example, level name "Forest" gives scene "Level_Forest".
            string nextSceneName = $"Level_{nextLevelName}";
            // One command unloads the current scene, loads the next one behind a black-screen
            // fade, and passes the previous scene name in the settings.
            BasePortalView.Publish(
                                   new SceneTransitionCommand {
                                       UnloadSceneName = currentSceneName,
                                       LoadSceneName = nextSceneName,
                                       LoadingType = LoadingType.BlackScreen,
                                       IsFadeOut = true,
                                       SceneSettings = new LevelSceneSettings {
                                           prevSceneName = currentSceneName
                                       }
                                   });
        }

        string GetNextLevel ()
        {
            Debug.Log( "[GetNextLevel]" );
            string nextLevelName = null;
            Debug.Log( $"nextLevelCollections Count : {BasePortal.NextLevelCollections.Count}" );
            // With exactly one candidate, it is used without checking any condition.
            if ( BasePortal.NextLevelCollections.Count == 1 )
            {
                Debug.LogFormat( "LevelName : {0}, LevelGroup : {1}",
                                       BasePortal.NextLevelCollections [0].LevelName,
                                       BasePortal.NextLevelCollections [0].LevelGroup );
                nextLevelName = BasePortal.NextLevelCollections [0].LevelName;
            }
            else
            {
                for ( int collectionIdx = 0; collectionIdx < BasePortal.NextLevelCollections.Count; collectionIdx++ )
                {
                    Debug.Log( $"levelName : {BasePortal.NextLevelCollections [collectionIdx].LevelName}" );

                    // Reads the SceneLoadCondition field of the Lua location entry named after the
                    // level, then evaluates that text as a Lua condition.
                    string sceneLoadCondition = DialogueLua.GetLocationField( BasePortal.NextLevelCollections [collectionIdx].LevelName, "SceneLoadCondition" ).AsString;
                    Debug.Log( $"sceneLoadCondition : {sceneLoadCondition}" );
                    if ( Lua.IsTrue( sceneLoadCondition ) == true )
                    {
                        nextLevelName = BasePortal.NextLevelCollections [collectionIdx].LevelName;
                        // The first candidate that passes wins, so list order sets the priority.
                        break;
                    }
                }
            }
            return nextLevelName;
        }

        void ShowPortalPopupForOuterPortal()
        {
            Debug.Log( "[ShowPopupPortalForOuterPortal]" );
        }

        void TransitionLevelForOuterLevel()
        {
            Debug.Log( "[TransitionOuterLevel]" );
        }
    }
}
