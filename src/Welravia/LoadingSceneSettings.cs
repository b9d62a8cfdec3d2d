/*
 * Loading scene settings that hold the previous and next scene names, a loading type and a nested
 * ISceneSettings object.
 */
using uFrame.Kernel;

namespace Welravia
{
    public class LoadingSceneSettings : LoadingSceneSettingsBase
    {
        public string prevSceneName;
        public string nextSceneName;
        public LoadingType loadingType;
        public ISceneSettings sceneSettings;        
    }
}
