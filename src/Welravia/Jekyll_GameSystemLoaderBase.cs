namespace Welravia {
    using uFrame.IOC;
    using uFrame.Kernel;
    using UnityEngine;
    using UniRx;

    /// <summary>
    /// Generated loader base; Load registers nothing here.
    /// </summary>
    public class Jekyll_GameSystemLoaderBase : SystemLoader {
        
        public Jekyll_GameSystemLoaderBase() {
        }
        
        public override void Load() {
        }
    }
}
