/*
 * Loader for loading scenes whose load and unload coroutines stop on their first step, doing
 * nothing and never invoking the progress delegate.
 */
using System;
using System.Collections;
using uFrame.Kernel;

namespace Welravia
{
    public class LoadingSceneLoader : LoadingSceneLoaderBase
    {
        protected override IEnumerator LoadScene(LoadingScene scene, Action<float, string> progressDelegate)
        {
            yield break;
        }

        protected override IEnumerator UnloadScene(LoadingScene scene, Action<float, string> progressDelegate)
        {
            yield break;
        }
    }
}
