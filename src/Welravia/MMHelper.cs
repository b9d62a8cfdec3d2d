using System;
using System.Collections;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// The game's helper object for work that needs a coroutine.
    /// </summary>
    public class MMHelper : AutoSingletonManager<MMHelper>
    {
        /// <summary>
        /// Checks the connection on the next frame, then calls onConnected, or onFailed when there
        /// is none.
        /// </summary>
        public IEnumerator ValidateInternetConnect(Action onConnected, Action onFailed)
        {
            yield return null;
            if (MMTools.IsInternetConnected())
                onConnected?.Invoke();
            else
            {
                Debug.Log("[ValidateInternetConnect] not connected");
                onFailed?.Invoke();
            }
        }

        /// <summary>
        /// Stops the player and puts it at the position, then waits a frame.
        /// </summary>
        public static IEnumerator ReturnPlayerToPos(Transform pos)
        {
            BasePlayerView player = MMTools.Player;
            player.StopMove();
            player.transform.position = pos.position;
            yield return null;
        }
    }
}
