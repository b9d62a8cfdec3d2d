// Stand-in for the touch kit (HedgehogTeam.EasyTouch): its static touch events, raised by the host
// through EasyTouch.Raise. A touch on a UI element (an object with a RectTransform) is over the UI:
// On_OverUIElement, On_TouchDown, On_TouchUp, On_UIElementTouchUp, with no picked object. A touch
// on a world object or on the ground: On_TouchDown, On_TouchUp, with that object (or none) picked.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        /// <summary>The screen point touched, in pixels.</summary>
        public Vector2 position;
        /// <summary>The world object under the touch, or null.</summary>
        public GameObject pickedObject;
    }

    public static class EasyTouch
    {
        public static event Action<Gesture> On_TouchDown, On_TouchUp, On_OverUIElement, On_UIElementTouchUp;

        /// <summary>Host hook: a touch down then up at a screen point, on an object (UI or world) or on the ground (null).</summary>
        public static void Raise(Vector2 screenPosition, GameObject picked)
        {
            bool overUI = picked != null && picked.transform is RectTransform;
            var gesture = new Gesture { position = screenPosition, pickedObject = overUI ? null : picked };
            if (overUI) On_OverUIElement?.Invoke(gesture);
            On_TouchDown?.Invoke(gesture);
            On_TouchUp?.Invoke(gesture);
            if (overUI) On_UIElementTouchUp?.Invoke(gesture);
        }
    }
}
