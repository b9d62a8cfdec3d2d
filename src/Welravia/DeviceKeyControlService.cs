/*
 * Handles the device Escape and Home keys. A stack of callbacks tracks the open UI layers:
 * UIDepthChangedEvent pushes or pops entries, and Escape invokes the top entry. With no layer
 * open, Escape shows the quit popup on the main menu or opens the pause UI in normal play. Keys
 * are ignored while the last announced game status is anything other than Normal, MainMenu or
 * Popup.
 */
using System;
using UniRx;
using uFrame.IOC;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Welravia.Tables;
using UnityEngine;
using uFrame.Kernel;
using UnityEngine.Events;

namespace Welravia
{
    public class DeviceKeyControlService : DeviceKeyControlServiceBase
    {
        /// <summary>
        /// Filled by the container under the name GameManager. BackButtonOperation checks it for
        /// null, but HomeButtonOperation does not.
        /// </summary>
        [Inject("GameManager")]
        public GameManagerViewModel gameManager;

        /// <summary>
        /// Starts false, so keys work until the first GameStatusChangedEvent arrives.
        /// </summary>
        bool _isDeviceKeyLocked;

        /// <summary>
        /// Holds one callback per open UI layer; the top entry handles the next Escape press.
        /// </summary>
        Stack<UnityAction>_stackUIDepthCallback = new Stack<UnityAction>();

        public override void UIDepthChangedEventHandler(UIDepthChangedEvent data)
        {
            base.UIDepthChangedEventHandler(data);
            UnityEngine.Debug.Log("[UIDepthChangeEventHandler]");
            UnityEngine.Debug.Log($"uiDepthChangeType : {data.UIDepthChangeType}");
            int beforeStackCount = _stackUIDepthCallback.Count;
            // Any change type other than Push is handled as a pop.
            if (data.UIDepthChangeType == UIDepthChangeType.Push)
            {
                _stackUIDepthCallback.Push(data.Callback);
            }
            else
            {
                if (_stackUIDepthCallback.Count > 0)
                {
                    _stackUIDepthCallback.Pop();
                }
                else
                {
                    UnityEngine.Debug.LogError("should Not Occur!!. _stackUIDepthCallback.Count <= 0");
                }
            }
            UnityEngine.Debug.LogFormat("stackCount {0} -> {1}", beforeStackCount, _stackUIDepthCallback.Count);
        }

        public override void Setup()
        {
            base.Setup();
            // Recomputes the lock on each status change. For example, switching to GameStatus.Ads
            // locks the keys, and switching back to Normal unlocks them.
            OnEvent<GameStatusChangedEvent>()
                .Subscribe(a => _isDeviceKeyLocked = !(
            a.Status == GameStatus.Normal
            || a.Status == GameStatus.MainMenu
            || a.Status == GameStatus.Popup)).DisposeWith(this);
        }

        public void Update()
        {
            if (_isDeviceKeyLocked == false)
            {
                // Escape is checked first, so when both keys go down in the same frame only the
                // back action runs.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    BackButtonOperation();
                }
                else if (Input.GetKeyDown(KeyCode.Home))
                {
                    HomeButtonOperation();
                }
            }          
        }

        public void BackButtonOperation()
        {
            UnityEngine.Debug.Log("[BackButtonOperation]");
            UnityEngine.Debug.LogFormat("before - stackCount : {0}", _stackUIDepthCallback.Count);
            if (_stackUIDepthCallback.Count > 0)
            {
                // Peek leaves the entry in place; it is removed only when a later depth event with
                // a non-Push change type arrives.
                _stackUIDepthCallback.Peek().Invoke();
            }
            else
            {
                if (gameManager == null)
                {
                    UnityEngine.Debug.LogWarning("gameManager == null");
                    return;
                }
                if (gameManager.GameStatus == GameStatus.MainMenu)
                {
                    Publish(new ShowPredefinedPopupCommand() { PredefinedPopupType = PredefinedPopupType.QuitGame });
                }
                else if (gameManager.GameStatus == GameStatus.Normal)
                {
                    Publish(new OpenPauseUICommand());
                }
            }

            UnityEngine.Debug.LogFormat("after - stackCount : {0}", _stackUIDepthCallback.Count);
        }

        public void HomeButtonOperation()
        {
            if (gameManager.GameStatus == GameStatus.Normal)
            {
                Publish(new OpenPauseUICommand());
            }
        }
    }
}
