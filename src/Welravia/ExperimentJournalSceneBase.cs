/*
 * Scene type that names the kernel scene it needs and exposes its settings in typed form.
 */
namespace Welravia {
    using uFrame.IOC;
    using uFrame.Kernel;
    using UnityEngine;
    using UniRx;

    public class ExperimentJournalSceneBase : uFrame.Kernel.Scene {
        
        public ExperimentJournalSceneBase() {
        }
        
        public override string DefaultKernelScene {
            get {
                // Name of the kernel scene returned for this scene type.
                return "WelraviaKernelScene";
            }
        }
        
        public virtual ExperimentJournalSceneSettings Settings {
            get {
                // `as` yields null when the stored settings object is of another type; the setter
                // accepts any such object.
                return (_SettingsObject as ExperimentJournalSceneSettings);
            }
            set {
                _SettingsObject = value;
            }
        }
    }
}
