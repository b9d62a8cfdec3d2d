/*
 * On Awake, records the scene name and the level name, tags the root LevelScene, and hides the
 * object named Field, logging an error if no such object exists.
 */
using System;
using UnityEngine;

namespace Welravia
{
    public class LevelScene : LevelSceneBase
    {
        [NonSerialized] public string sceneName;
        [NonSerialized] public string levelName;
        [NonSerialized] public GameObject levelField;

        private void Awake()
        {
            sceneName = gameObject.scene.name;
            // Takes the text after the first underscore, so a scene named "Level_03_A" gives "03".
            // A name without an underscore throws IndexOutOfRangeException.
            levelName = gameObject.scene.name.Split('_')[1];
            levelField = GameObject.Find("Field");

            if (!CompareTag("LevelScene"))
                tag = "LevelScene";

            if (levelField != null)            
                levelField.SetActive(false);            
            else            
                Debug.LogError("Should not occur!!. Make sure field exist.");            
        }
    }
}
