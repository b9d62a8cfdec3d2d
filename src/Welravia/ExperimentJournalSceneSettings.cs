/*
 * Concrete settings class for ExperimentJournalScene, adding nothing to its base.
 */
namespace Welravia {
    using uFrame.IOC;
    using uFrame.Kernel;
    using UnityEngine;
    using UniRx;
    
    
    public class ExperimentJournalSceneSettings : ExperimentJournalSceneSettingsBase {
        
        public ExperimentJournalSceneSettings() {
        }
    }
}
