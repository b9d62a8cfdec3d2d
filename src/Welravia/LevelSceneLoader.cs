/*
 * Loader for level scenes whose load and unload coroutines end on their first step, doing no work
 * and never calling the progress delegate.
 */
using System;
using System.Collections;
using uFrame.Kernel;

namespace Welravia
{
    public class LevelSceneLoader : LevelSceneLoaderBase
    {
        protected override IEnumerator LoadScene(LevelScene scene, Action<float, string> progressDelegate)
        {
            yield break;
        }

        protected override IEnumerator UnloadScene(LevelScene scene, Action<float, string> progressDelegate)
        {
            yield break;
        }
    }
}
