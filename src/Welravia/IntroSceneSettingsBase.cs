/*
 * Empty settings type that binds the kernel's generic scene settings to IntroScene.
 */
using uFrame.Kernel;
using UniRx;

namespace Welravia
{
    public class IntroSceneSettingsBase : SceneSettings<IntroScene>
    {
    }
}
