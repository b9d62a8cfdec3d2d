/*
 * Typed SceneLoader for ExperimentJournalScene, supplying load and unload coroutines that complete
 * immediately.
 */
namespace Welravia {
    using System;
    using System.Collections;
    using uFrame.IOC;
    using uFrame.Kernel;
    using UnityEngine;
    using UniRx;

    public class ExperimentJournalSceneLoaderBase : SceneLoader<ExperimentJournalScene> {
        
        public ExperimentJournalSceneLoaderBase() {
        }
        
        /// <summary>
        /// Ends on its first step without calling progressDelegate; ExperimentJournalSceneLoader
        /// overrides both coroutines with the same empty body.
        /// </summary>
        protected override IEnumerator LoadScene(ExperimentJournalScene scene, Action<float, string> progressDelegate) {
            yield break;
        }
        
        protected override IEnumerator UnloadScene(ExperimentJournalScene scene, Action<float, string> progressDelegate) {
            yield break;
        }
    }
}
