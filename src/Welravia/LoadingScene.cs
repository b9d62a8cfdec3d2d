/*
 * Makes sure the loading scene root carries the LoadingScene tag, assigning it on Awake when it is
 * missing.
 */
using UnityEngine;
using uFrame.Kernel;

namespace Welravia
{    
    public class LoadingScene : LoadingSceneBase
    {
        private void Awake()
        {
            if (!CompareTag("LoadingScene"))
                tag = "LoadingScene";
        }
    }

}
