using UnityEngine;

public static class RectTransformExtension
{
    /// <summary>
    /// The transform as the RectTransform a UI object has; null for one that is not.
    /// </summary>
    public static RectTransform rectTransform(this Transform transform)
    {
        return transform as RectTransform;
    }
}
