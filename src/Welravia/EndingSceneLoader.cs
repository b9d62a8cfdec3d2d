/*
 * Loader for ending scenes whose load and unload coroutines stop on their first step, doing
 * nothing and never invoking the progress delegate.
 */
using System;
using System.Collections;
using uFrame.Kernel;

namespace Welravia
{
    public class EndingSceneLoader : EndingSceneLoaderBase
    {
        protected override IEnumerator LoadScene(EndingScene scene, Action<float, string> progressDelegate)
        {
            yield break;
        }

        protected override IEnumerator UnloadScene(EndingScene scene, Action<float, string> progressDelegate)
        {
            yield break;
        }
    }
}
