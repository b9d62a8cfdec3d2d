/*
 * Awake binds this Canvas to the Camera on the object named UICamera and puts it on the UI sorting
 * layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICameraAssignInLevelScene : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
    {
        Camera _uiCam = GameObject.Find("UICamera").GetComponent<Camera>();
        Canvas _canvas = transform.GetComponent<Canvas>();
        _canvas.worldCamera = _uiCam;
        _canvas.sortingLayerName = "UI";
    }
}
