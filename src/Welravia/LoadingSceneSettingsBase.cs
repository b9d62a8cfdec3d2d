/*
 * Empty settings type that binds the kernel's generic scene settings to LoadingScene.
 */
using uFrame.Kernel;
using UniRx;

namespace Welravia
{
    public class LoadingSceneSettingsBase : SceneSettings<LoadingScene>
    {
    }
}
