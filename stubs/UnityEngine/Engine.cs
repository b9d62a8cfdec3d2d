// Stand-in for Unity's player loop: message dispatch by name (Awake, OnEnable, Start, Update,
// LateUpdate, OnGUI, OnDisable, OnDestroy, ...), coroutines, Time, Input and GUI buttons.
// The host (example/) or a test steps it one frame at a time with Engine.Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The stand-in's player loop; the host steps it.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Object> toDestroy = new List<Object>();
        internal static int buildDepth;
        internal static bool Building { get { return buildDepth > 0; } }

        /// <summary>Every loaded object: roots of every loaded scene and their children.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (var root in Roots())
                foreach (var go in Walk(root)) yield return go;
        }
        internal static IEnumerable<GameObject> Roots() { return SceneManager.Loaded.SelectMany(s => s.roots).ToList(); }
        internal static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
                foreach (var g in Walk(child.gameObject)) yield return g;
        }

        /// <summary>Runs one frame of 1/60 s: Start, Update, coroutines, LateUpdate, OnGUI, end of frame.</summary>
        public static void Frame()
        {
            // Each frame moves time on by a fixed 1/60 s, whatever the wall clock shows, while
            // Unity measures the real length of the last frame. No FixedUpdate or physics step
            // runs between these messages, unlike Unity.
            Time.Advance(FrameTime);
            Input.NextFrame();
            var behaviours = ActiveBehaviours();
            foreach (var b in behaviours) if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Send(b, "Start", null); }
            foreach (var b in behaviours) if (b.isActiveAndEnabled && !b.destroyed) Send(b, "Update", null);
            Coroutines.Run(false);
            foreach (var b in ActiveBehaviours()) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate", null);
            foreach (var b in ActiveBehaviours()) if (b.isActiveAndEnabled) Send(b, "OnGUI", null);
            GUI.clicks.Clear();
            Coroutines.Run(true);
            FlushDestroyed();
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        /// <summary>Runs frames until the given time has passed.</summary>
        public static void Wait(float seconds)
        {
            float end = Time.unscaledTime + seconds - FrameTime / 2;
            while (Time.unscaledTime < end) Frame();
        }

        /// <summary>Sends OnApplicationPause(true) as the app goes to the background.</summary>
        public static void Pause()
        {
            foreach (var b in ActiveBehaviours()) Send(b, "OnApplicationPause", true);
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static MethodInfo Method(Type type, string name)
        {
            var key = (type, name);
            if (messages.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return messages[key] = m;
        }

        /// <summary>Calls a message on a component by name, as Unity does; an exception is logged.</summary>
        public static void Send(Component c, string name, object arg)
        {
            var m = Method(c.GetType(), name);
            if (m == null) return;
            try
            {
                var ps = m.GetParameters();
                var result = m.Invoke(c, ps.Length == 0 ? null : new[] { arg });
                if (result is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        internal static void Awaken(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake", null); }
            if (c is Behaviour b && b.enabled && !b.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                b.enabledCalled = true;
                Send(b, "OnEnable", null);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var g in Walk(go).ToList())
                if (g.activeInHierarchy)
                    foreach (var c in g.components.ToList()) Awaken(c);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (Building || !go.InScene) return;
            if (active) { Activate(go); return; }
            foreach (var g in Walk(go).ToList())
                foreach (var c in g.components.ToList()) Disable(c);
        }

        static void Disable(Component c)
        {
            if (c is Behaviour b && b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable", null); }
            if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (Building || !b.gameObject.InScene || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Awaken(b);
            else if (b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable", null); }
        }

        internal static void Destroy(Object o)
        {
            if (!o) return;
            if (!toDestroy.Contains(o)) toDestroy.Add(o);
        }

        internal static void FlushDestroyed()
        {
            var list = toDestroy.ToList();
            toDestroy.Clear();
            foreach (var o in list) DestroyNow(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                foreach (var g in Walk(go).Reverse().ToList())
                    foreach (var c in g.components.ToList()) Kill(c);
                foreach (var g in Walk(go).ToList()) g.destroyed = true;
                if (go.transform.parent != null) go.transform.SetParent(null, false);
                go.MoveToScene(null);
            }
            else if (o is Component c)
            {
                Kill(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        /// <summary>Raised for each component as it is destroyed.</summary>
        public static event Action<Component> ComponentDestroyed;

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            Disable(c);
            if (c.awoken) Send(c, "OnDestroy", null);
            c.destroyed = true;
            ComponentDestroyed?.Invoke(c);
        }

        /// <summary>Unloads everything and resets time and input: a fresh start, for tests.</summary>
        public static void Reset()
        {
            foreach (var s in SceneManager.Loaded.ToList()) SceneManager.Unload(s);
            toDestroy.Clear();
            Coroutines.all.Clear();
            Time.Reset();
            Input.Reset();
            GUI.clicks.Clear();
            SceneManager.Reset();
        }
    }

    public static class Time
    {
        /// <summary>
        /// These are plain fields that any caller may write. In Unity every one of them except
        /// timeScale is a read-only property.
        /// </summary>
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime, realtimeSinceStartup;
        public static float timeScale = 1f;
        public static int frameCount;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // Like unscaledTime, this only moves as frames are stepped, while Unity's
            // realtimeSinceStartup reads the real clock. After three frames it is 3/60 s, about
            // 0.05, however long those frames really took.
            realtimeSinceStartup = unscaledTime;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> next = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>A key goes down for the next frame (the host's "key" command).</summary>
        public static void PressKey(KeyCode key) { next.Add(key); }
        /// <summary>
        /// No device is read here, unlike Unity. A key is down only if PressKey queued it before
        /// the frame, and only for that frame, because NextFrame moves the queue in and clears it.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(next);
            next.Clear();
        }
        internal static void Reset() { next.Clear(); down.Clear(); }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, Home, End, PageUp, PageDown, Menu,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Mouse0, Mouse1
    }

    public static class GUI
    {
        internal static readonly HashSet<string> clicks = new HashSet<string>();

        /// <summary>Presses the OnGUI button with that label during the next frame's OnGUI.</summary>
        public static void Click(string label) { clicks.Add(label); }

        /// <summary>
        /// Nothing is drawn and the position is ignored, unlike Unity, where the call draws a
        /// button and returns true when it is clicked. Here it returns true once for each label
        /// queued with Click, and Frame drops any label not asked for by the end of OnGUI.
        /// </summary>
        public static bool Button(Rect position, string text) { return clicks.Remove(text); }
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waiting;
        internal int yieldFrame;
        internal float yieldTime, yieldUnscaled;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float end;
        /// <summary>
        /// The end time is counted in unscaledTime, which here follows stepped frames rather than
        /// the real clock that Unity's WaitForSecondsRealtime uses.
        /// </summary>
        public WaitForSecondsRealtime(float time) { end = Time.unscaledTime + time; }
        public override bool keepWaiting { get { return Time.unscaledTime < end; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    /// <summary>Coroutines as Unity runs them: to the first yield at once, then on the player loop.</summary>
    static class Coroutines
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            Step(co);
            if (!co.done) all.Add(co);
            return co;
        }

        internal static IEnumerator After(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        internal static void Stop(Coroutine co) { if (co != null) { co.done = true; all.Remove(co); } }
        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in all.Where(c => c.owner == owner && c.stack.Contains(routine)).ToList()) Stop(co);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in all.Where(c => c.owner == owner).ToList()) Stop(co);
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.done = true; break; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested && !(cur is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.waiting = cur;
                co.yieldFrame = Time.frameCount;
                co.yieldTime = Time.time;
                co.yieldUnscaled = Time.unscaledTime;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var w = co.waiting;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is Coroutine other) return other.done;
            if (w is CustomYieldInstruction custom) return !custom.keepWaiting;
            if (w is WaitForSeconds s) return Time.time >= co.yieldTime + s.seconds - 1e-5f;
            if (w is AsyncOperation op) return op.isDone;
            return Time.frameCount > co.yieldFrame;
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (var co in all.ToList())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { Stop(co); continue; }
                if (!Ready(co, endOfFrame)) continue;
                Step(co);
            }
            all.RemoveAll(c => c.done);
        }
    }
}
