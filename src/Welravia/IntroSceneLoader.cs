/*
 * Loader for intro scenes whose load and unload coroutines end on their first step, doing no work
 * and never calling the progress delegate.
 */
using System;
using System.Collections;
using uFrame.Kernel;

namespace Welravia
{
    public class IntroSceneLoader : IntroSceneLoaderBase
    {
        protected override IEnumerator LoadScene(IntroScene scene, Action<float, string> progressDelegate)
        {
            yield break;
        }

        protected override IEnumerator UnloadScene(IntroScene scene, Action<float, string> progressDelegate)
        {
            yield break;
        }
    }
}
