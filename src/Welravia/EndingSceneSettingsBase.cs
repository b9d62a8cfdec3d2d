/*
 * Empty settings type that binds the kernel's generic scene settings to EndingScene.
 */
using uFrame.Kernel;
using UniRx;

namespace Welravia
{
    public class EndingSceneSettingsBase : SceneSettings<EndingScene>
    {
    }
}
