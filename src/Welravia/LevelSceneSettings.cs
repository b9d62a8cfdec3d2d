using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Settings passed in when a level scene is entered, holding the scenes on each side and where
    /// the player starts.
    /// </summary>
    public class LevelSceneSettings : LevelSceneSettingsBase
    {
        public string prevSceneName;
        public string nextSceneName;
        public string sceneParameter;
        public FellowName playerCharacterType;
        /// <summary>
        /// Name of a start point; playerPos holds a direct position.
        /// </summary>
        public string playerPosName;
        public Vector3 playerPos;
        /// <summary>
        /// IngameMenu에서 MainMenu 버튼을 눌러서 이전SceneChange하게 되는 경우, true
        /// 다른 경우에는 false
        /// </summary>
        public bool isFromMainMenu;
    }
}
