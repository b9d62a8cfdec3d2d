/*
 * Binds the kernel's generic scene loader to LevelScene. Both overrides are coroutines that end
 * immediately and never report progress, so any real work belongs to subclasses.
 */
using System;
using System.Collections;
using uFrame.Kernel;

namespace Welravia
{
    public class LevelSceneLoaderBase : SceneLoader<LevelScene>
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
