// The start: a short console host that does Unity's part. It builds the kernel object, starts the
// first scene, steps frames, then runs typed commands from standard input, one a line, echoing each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Welravia.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host();
            host.Boot();
            string line;
            while ((line = Console.ReadLine()) != null) host.Run(line);
            return 0;
        }
    }

    public class Host
    {
        public const string FirstScene = "IntroScene";

        /// <summary>Starts the first scene and runs a frame.</summary>
        public void Boot()
        {
            SceneManager.LoadScene(FirstScene, LoadSceneMode.Additive);
            Engine.Frame();
        }

        /// <summary>An object by its path from its root, inactive ones included.</summary>
        public static GameObject Find(string path)
        {
            var parts = path.Split(new[] { '/' }, 2);
            for (int i = 0; i < SceneManager.sceneCount; i++)
                foreach (var root in SceneManager.GetSceneAt(i).GetRootGameObjects())
                {
                    if (root.name != parts[0]) continue;
                    if (parts.Length == 1) return root;
                    var t = root.transform.Find(parts[1]);
                    if (t != null) return t.gameObject;
                }
            return null;
        }

        /// <summary>Echoes and runs one typed command.</summary>
        public void Run(string line)
        {
            line = line.Trim();
            if (line.Length == 0) return;
            Console.WriteLine("> " + line);
            var words = line.Split(new[] { ' ' }, 2);
            var rest = words.Length > 1 ? words[1].Trim() : "";
            try { Dispatch(words[0], rest); }
            catch (Exception ex) { Console.WriteLine("Error: " + ex.Message); }
        }

        void Dispatch(string command, string rest)
        {
            var args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                case "frame": Engine.Frames(args.Length > 0 ? int.Parse(args[0]) : 1); break;
                case "wait": Engine.Wait(float.Parse(args[0], CultureInfo.InvariantCulture)); break;
                case "spawn": Spawn(rest); break;
                case "click": Click(rest); break;
                case "toggle": Toggle(rest); break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); Engine.Frame(); break;
                case "pause": Engine.Pause(); break;
                case "trigger": Trigger(args[0], args[1], args[2]); break;
                case "show": Show(rest); break;
                default: Console.WriteLine("Unknown command: " + command); break;
            }
        }

        public static GameObject Spawn(string prefab)
        {
            var template = prefab.EndsWith(".prefab") || File.Exists(prefab) ? Prefabs.Load(prefab) : Resources.Load<GameObject>(prefab);
            if (template == null) { Console.WriteLine("No prefab " + prefab); return null; }
            var go = UnityEngine.Object.Instantiate(template);
            Console.WriteLine("Spawned " + go.name + " in " + go.scene.name);
            return go;
        }

        static GameObject Require(string path)
        {
            var go = Find(path);
            if (go == null) throw new ArgumentException("No object " + path);
            return go;
        }

        static void Click(string path)
        {
            var go = Find(path);
            var button = go == null ? null : go.GetComponent<Button>();
            if (button == null)
            {
                GUI.Click(path);
                Engine.Frame();
                return;
            }
            if (!button.Press()) Console.WriteLine(path + " is not active and interactable");
        }

        static void Toggle(string path)
        {
            var toggle = Require(path).GetComponent<UnityEngine.UI.Toggle>();
            if (toggle == null || !toggle.IsInteractable()) Console.WriteLine(path + " is not an active, interactable toggle");
            else toggle.isOn = true;
        }

        static void Trigger(string kind, string path, string otherPath)
        {
            var other = Require(otherPath);
            var collider = other.GetComponent<Collider2D>() ?? other.AddComponent<BoxCollider2D>();
            Require(path).SendMessage(kind == "stay" ? "OnTriggerStay2D" : "OnTriggerEnter2D", collider);
        }

        static void Show(string path)
        {
            var go = Find(path);
            if (go == null) { Console.WriteLine(path + ": not found"); return; }
            var parts = new List<string> { "active=" + go.activeInHierarchy, "position=" + go.transform.position };
            var text = go.GetComponent<Text>();
            if (text != null) parts.Add("text=\"" + text.text + "\"");
            var selectable = go.GetComponent<Selectable>();
            if (selectable != null) parts.Add("interactable=" + selectable.interactable);
            var toggle = go.GetComponent<UnityEngine.UI.Toggle>();
            if (toggle != null) parts.Add("isOn=" + toggle.isOn);
            Console.WriteLine(path + ": " + string.Join(" ", parts));
        }
    }
}
