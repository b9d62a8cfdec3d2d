/*
 * Intro scene root tied to the WelraviaKernelScene kernel scene. Settings casts the shared
 * settings object with as, so it returns null when that object is not IntroSceneSettings.
 */
using uFrame.Kernel;
using UniRx;

namespace Welravia
{
    public class IntroSceneBase : uFrame.Kernel.Scene
    {
        public override string DefaultKernelScene
        {
            get
            {
                return "WelraviaKernelScene";
            }
        }
        public virtual IntroSceneSettings Settings
        {
            get { return _SettingsObject as IntroSceneSettings; }
            set { _SettingsObject = value; /* Will call OnSetData */ }
        }
    }
}
