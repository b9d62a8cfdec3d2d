/*
 * Empty settings type that binds the kernel's generic scene settings to MainMenuScene.
 */
using uFrame.Kernel;
using UniRx;

namespace Welravia
{
    public class MainMenuSceneSettingsBase : SceneSettings<MainMenuScene>
    {
    }
}
