/*
 * Binds the kernel's generic scene loader to IntroScene. Both overrides are coroutines that end at
 * once and never report progress, leaving any real work to subclasses.
 */
using System;
using System.Collections;
using uFrame.Kernel;

namespace Welravia
{
    public class IntroSceneLoaderBase : SceneLoader<IntroScene>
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
