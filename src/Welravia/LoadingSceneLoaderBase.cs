/*
 * Binds the kernel's generic scene loader to LoadingScene. Both overrides are coroutines that end
 * at once without reporting progress, leaving any real work to subclasses.
 */
using System;
using System.Collections;
using uFrame.Kernel;

namespace Welravia
{
    public class LoadingSceneLoaderBase : SceneLoader<LoadingScene>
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
