// Stand-in for Unity's scenes (UnityEngine.SceneManagement): engine scenes are not written, so
// loading scene N makes an empty scene N whose root object carries the scene's class: the one the
// caller names, else the class named N, else the class named after N's part before its first '_'
// plus "Scene" (Level_03_A gives LevelScene).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    internal class SceneData
    {
        public string name;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name { get { return data?.name; } }
        public GameObject[] GetRootGameObjects() { return data == null ? new GameObject[0] : data.roots.ToArray(); }
        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return data == null ? 0 : data.GetHashCode(); }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static readonly List<SceneData> Loaded = new List<SceneData>();
        static SceneData active, dontDestroy;

        internal static SceneData ActiveData
        {
            get
            {
                if (active == null || !Loaded.Contains(active)) active = Loaded.LastOrDefault(s => s != dontDestroy) ?? Create("Untitled");
                return active;
            }
        }
        internal static SceneData DontDestroyScene
        {
            get { return dontDestroy != null && Loaded.Contains(dontDestroy) ? dontDestroy : dontDestroy = Create("DontDestroyOnLoad"); }
        }

        static SceneData Create(string name)
        {
            var s = new SceneData { name = name };
            Loaded.Add(s);
            return s;
        }

        public static int sceneCount { get { return Loaded.Count; } }
        public static Scene GetSceneAt(int index) { return new Scene(Loaded[index]); }

        /// <summary>Makes an empty scene with one root object that carries the scene's class.</summary>
        public static Scene LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) { return LoadScene(name, mode, null); }

        internal static Scene LoadScene(string name, LoadSceneMode mode, Type rootType)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in Loaded.Where(s => s != dontDestroy).ToList()) Unload(s);
            // The scene exists as soon as this returns, while Unity finishes a load in the next
            // frame.
            var data = Create(name);
            // Additive loads make the new scene active here too, while Unity leaves the active
            // scene as it was.
            active = data;
            rootType = rootType ?? Prefabs.FindType(name, typeof(MonoBehaviour)) ?? Prefabs.FindType(name.Split('_')[0] + "Scene", typeof(MonoBehaviour));
            var root = new GameObject(name, false, data);
            if (rootType != null) root.AddComponent(rootType);
            return new Scene(data);
        }

        public static AsyncOperation UnloadSceneAsync(string name)
        {
            var data = Loaded.FirstOrDefault(s => s.name == name);
            if (data != null) Unload(data);
            return new AsyncOperation();
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return UnloadSceneAsync(scene.name); }

        internal static void Unload(SceneData data)
        {
            foreach (var root in data.roots.ToList()) Engine.DestroyNow(root);
            Loaded.Remove(data);
            if (active == data) active = null;
        }

        internal static void Reset() { active = dontDestroy = null; }
    }
}
