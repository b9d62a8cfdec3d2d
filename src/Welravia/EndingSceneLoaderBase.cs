/*
 * Binds the kernel's generic scene loader to EndingScene. Both overrides are coroutines that end
 * immediately without reporting progress, so subclasses supply any real work.
 */
using System;
using System.Collections;
using uFrame.Kernel;

namespace Welravia
{
    public class EndingSceneLoaderBase : SceneLoader<EndingScene>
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
