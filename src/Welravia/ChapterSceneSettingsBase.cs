/*
 * Empty settings type that binds the kernel's generic scene settings to ChapterScene.
 */
using uFrame.Kernel;
using UniRx;

namespace Welravia
{
    public class ChapterSceneSettingsBase : SceneSettings<ChapterScene>
    {
    }
}
