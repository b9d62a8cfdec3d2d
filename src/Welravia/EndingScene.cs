/*
 * Makes sure the ending scene root carries the EndingScene tag, assigning it on Awake when it is
 * missing.
 */
using UnityEngine;
using uFrame.Kernel;

namespace Welravia
{
    public class EndingScene : EndingSceneBase
    {
        private void Awake()
        {
            if (!CompareTag("EndingScene"))
                tag = "EndingScene";
        }
    }
}
