/*
 * Runs the base registrations, then initialises game data from "gde_data".
 */
namespace Welravia {
    using uFrame.IOC;
    using uFrame.Kernel;
    using UnityEngine;
    using UniRx;

    public class Jekyll_GameSystemLoader : Jekyll_GameSystemLoaderBase {
        
        public Jekyll_GameSystemLoader() {
        }
        
        public override void Load() {
            base.Load();
            // This runs after base.Load, so every controller and view model is already registered.
            GameDataEditor.GDEDataManager.Init("gde_data");
        }
    }
}
