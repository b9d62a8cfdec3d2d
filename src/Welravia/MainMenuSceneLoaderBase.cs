/*
 * Binds the kernel's generic scene loader to MainMenuScene. Both overrides are coroutines that end
 * immediately and never report progress, so subclasses must supply any real loading work.
 */
using System;
using System.Collections;
using uFrame.Kernel;

namespace Welravia
{
    public class MainMenuSceneLoaderBase : SceneLoader<MainMenuScene>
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
