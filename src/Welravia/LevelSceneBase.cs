using uFrame.Kernel;
using UniRx;

namespace Welravia
{
    public class LevelSceneBase : uFrame.Kernel.Scene
    {
        public override string DefaultKernelScene
        {
            get
            {
                // Every scene base returns this same kernel scene name, so a rename has to be made
                // in all seven.
                return "WelraviaKernelScene";
            }
        }
        public virtual LevelSceneSettings Settings
        {
            // The "as" cast gives null when the stored settings object is of another type.
            get { return _SettingsObject as LevelSceneSettings; }
            set { _SettingsObject = value; /* Will call OnSetData */ }
        }
    }
}
