// Stand-in for the engine types the kits' callers need beyond the core stand-in: Screen and
// Camera.ScreenToWorldPoint (an orthographic camera: the screen's height spans twice its
// orthographicSize), LayerMask.LayerToName, Animator triggers, PolygonCollider2D,
// RectTransform.anchoredPosition3D, Vector4, the unit Vector2s and Debug.LogFormat with a context.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class CameraExtensions
    {
        /// <summary>The world point under a screen point (pixels); position.z is the distance in front of the camera.</summary>
        public static Vector3 ScreenToWorldPoint(this Camera camera, Vector3 position)
        {
            float unitsPerPixel = 2f * camera.orthographicSize / Screen.height;
            var eye = camera.transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                               eye.y + (position.y - Screen.height / 2f) * unitsPerPixel, eye.z + position.z);
        }
    }

    public struct LayerMask
    {
        /// <summary>The engine's built-in layers and the project's one named layer (8, "Minigame").</summary>
        static readonly Dictionary<int, string> names = new Dictionary<int, string>
        {
            { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" }, { 8, "Minigame" }
        };
        public static string LayerToName(int layer) { return names.TryGetValue(layer, out var name) ? name : ""; }
    }

    /// <summary>Keeps the triggers set on it; there are no animation clips to play.</summary>
    public class Animator : Behaviour
    {
        internal readonly HashSet<string> triggers = new HashSet<string>();
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
    }

    public class PolygonCollider2D : Collider2D { }

    public partial class RectTransform
    {
        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(anchoredPosition.x, anchoredPosition.y, localPosition.z); }
            set { anchoredPosition = new Vector2(value.x, value.y); localPosition.z = value.z; }
        }
    }

    [Serializable]
    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public partial struct Vector2
    {
        public static Vector2 up { get { return new Vector2(0, 1); } }
        public static Vector2 down { get { return new Vector2(0, -1); } }
        public static Vector2 left { get { return new Vector2(-1, 0); } }
        public static Vector2 right { get { return new Vector2(1, 0); } }
    }

    public static partial class Debug
    {
        public static void LogFormat(Object context, string format, params object[] args) { Log(string.Format(format, args)); }
    }
}
