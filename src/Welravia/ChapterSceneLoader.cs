/*
 * Loader for chapter scenes whose load and unload coroutines finish on their first step, doing no
 * work and never calling the progress delegate.
 */
using System;
using System.Collections;
using uFrame.Kernel;

namespace Welravia
{
    public class ChapterSceneLoader : ChapterSceneLoaderBase
    {
        protected override IEnumerator LoadScene(ChapterScene scene, Action<float, string> progressDelegate)
        {
            yield break;
        }

        protected override IEnumerator UnloadScene(ChapterScene scene, Action<float, string> progressDelegate)
        {
            yield break;
        }
    }
}
