/*
 * Typed SceneSettings for ExperimentJournalScene; ExperimentJournalSceneBase.Settings casts its
 * stored object to the derived class.
 */
namespace Welravia {
    using uFrame.IOC;
    using uFrame.Kernel;
    using UnityEngine;
    using UniRx;
    
    
    public class ExperimentJournalSceneSettingsBase : SceneSettings<ExperimentJournalScene> {
        
        public ExperimentJournalSceneSettingsBase() {
        }
    }
}
