/*
 * Makes sure the chapter scene root carries the ChapterScene tag, assigning it on Awake when it is
 * missing.
 */
using UnityEngine;
using uFrame.Kernel;

namespace Welravia
{
    public class ChapterScene : ChapterSceneBase
    {
        private void Awake()
        {
            if (!CompareTag("ChapterScene"))
                tag = "ChapterScene";
        }
    }
}
