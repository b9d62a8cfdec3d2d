/*
 * Loader for main menu scenes whose load and unload coroutines end on their first step, doing no
 * work and never calling the progress delegate.
 */
using System;
using System.Collections;
using uFrame.Kernel;

namespace Welravia
{
    public class MainMenuSceneLoader : MainMenuSceneLoaderBase
    {
        protected override IEnumerator LoadScene(MainMenuScene scene, Action<float, string> progressDelegate)
        {
            yield break;
        }

        protected override IEnumerator UnloadScene(MainMenuScene scene, Action<float, string> progressDelegate)
        {
            yield break;
        }
    }
}
