/*
 * Loader whose load and unload coroutines finish at once, without reporting progress.
 */
namespace Welravia {
    using System;
    using System.Collections;
    using uFrame.IOC;
    using uFrame.Kernel;
    using UnityEngine;
    using UniRx;

    public class ExperimentJournalSceneLoader : ExperimentJournalSceneLoaderBase {
        
        public ExperimentJournalSceneLoader() {
        }
        
        /// <summary>
        /// yield break ends the coroutine on its first step, so progressDelegate is never called
        /// and the scene gets no extra setup.
        /// </summary>
        protected override IEnumerator LoadScene(ExperimentJournalScene scene, Action<float, string> progressDelegate) {
            yield break;
        }
        
        protected override IEnumerator UnloadScene(ExperimentJournalScene scene, Action<float, string> progressDelegate) {
            yield break;
        }
    }
}
