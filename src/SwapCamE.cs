/*
 * Moves this object in x and y to follow one of LookObjects and leaves z untouched. It either
 * eases with SmoothDamp or snaps straight to the target. An on-screen Swap button cycles which
 * object is followed.
 */
using UnityEngine;

public class SwapCamE : MonoBehaviour
{
    /// <summary>
    /// Scale factors for the button rect. At 1 each, the button sits at (10, 70) with a size of 50
    /// by 30.
    /// </summary>
    private int x = 1, y = 1, w = 1, h = 1;
    public Transform[] LookObjects;
    public int CamNum;
    public int MaxCam = 1;
    public bool smooth = true;
    public bool Getswap = true;
    public Transform target;

    public float smoothTime;
    /// <summary>
    /// Per-axis SmoothDamp velocity carried from frame to frame; swapping targets does not reset
    /// it.
    /// </summary>
    private Vector2 velocity;

	private void Update()
	{
        if (Getswap)
        {
            // With Getswap on, target is overwritten from CamNum every frame, so setting target
            // directly only holds when Getswap is off.
            target = LookObjects[CamNum];
        }
        if (target)
        {
            if (smooth == true)
            {
                transform.position = new Vector3(
                									Mathf.SmoothDamp(transform.position.x, target.position.x, ref velocity.x, smoothTime),
                									Mathf.SmoothDamp(transform.position.y, target.position.y, ref velocity.y, smoothTime),
                									transform.position.z);
            }
            else
            {
                transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
            }
        }
    }
	
    private void Start()
    {
        // Replaces any MaxCam set in the inspector.
        MaxCam = LookObjects.Length - 1;
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

    private void CamSwap()
    {
        // Wraps around: with 3 LookObjects MaxCam is 2, so CamNum goes 0, 1, 2, 0.
        if (CamNum == MaxCam)
        {
            CamNum = 0;
        }
        else
        {
            CamNum++;
        }
    }

    private void OnGUI()
    {
        if (GUI.Button(new Rect(10 * x, 70 * y, 50 * w, 30 * h), "Swap"))
        {
            CamSwap();
        }
    }
}
