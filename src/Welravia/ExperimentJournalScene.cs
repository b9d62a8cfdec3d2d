/*
 * Concrete scene class; all behaviour comes from ExperimentJournalSceneBase.
 */
namespace Welravia {
    using uFrame.IOC;
    using uFrame.Kernel;
    using UnityEngine;
    using UniRx;

    public class ExperimentJournalScene : ExperimentJournalSceneBase {
        
        public ExperimentJournalScene() {
        }
    }
}
