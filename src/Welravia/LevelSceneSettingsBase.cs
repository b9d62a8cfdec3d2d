/*
 * Empty settings type that binds the kernel's generic scene settings to LevelScene.
 */
using uFrame.Kernel;
using UniRx;

namespace Welravia
{
    public class LevelSceneSettingsBase : SceneSettings<LevelScene>
    {
    }
}
