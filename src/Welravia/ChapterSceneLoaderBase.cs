/*
 * Binds the kernel's generic scene loader to ChapterScene. Both overrides are coroutines that end
 * at once and never report progress, so any real work is left to subclasses.
 */
using System;
using System.Collections;
using uFrame.Kernel;

namespace Welravia
{
    public class ChapterSceneLoaderBase : SceneLoader<ChapterScene>
    {
        protected override IEnumerator LoadScene(ChapterScene scene, Action<float, string> progressDelegate)
        {
            yield break;
        }

        protected override IEnumerator UnloadScene(ChapterScene scene, Action<float, string> progressDelegate)
        {
            yield break;
        }
    }
}
