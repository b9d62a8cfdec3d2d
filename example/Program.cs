// The start: a short console host that does Unity's part. It builds the kernel object, starts the
// first scene, steps frames, then runs typed commands from standard input, one a line, echoing each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Welravia.Example
{
    public static class Program
    {
        /// <summary>
        /// Boots once, then hands each line of standard input to Run until input ends and ReadLine
        /// returns null. A failing command is printed inside Run, so one bad line does not stop the
        /// loop, and 0 is returned once input runs out.
        /// </summary>
        public static int Main(string[] args)
        {
            var host = new Host();
            host.Boot();
            string line;
            while ((line = Console.ReadLine()) != null) host.Run(line);
            return 0;
        }
    }

    /// <summary>
    /// Keeps no state of its own: commands act on the loaded scenes, the kernel and frame stepping
    /// through static calls, so Boot must run before any command.
    /// </summary>
    public class Host
    {
        public const string FirstScene = "IntroScene";

        /// <summary>
        /// Builds the kernel object in the kernel scene (uFrameKernel, the system loader, every scene
        /// loader and every service class of the game), starts the first scene and steps frames until
        /// the kernel is loaded.
        /// </summary>
        public void Boot()
        {
            // Loaded additively, like the first scene later on, so each scene is added to what is
            // already loaded instead of replacing it.
            SceneManager.LoadScene("WelraviaKernelScene", LoadSceneMode.Additive);
            var kernel = new GameObject("uFrameKernel");
            // Kept inactive while its components are added, so none of them wakes (Awake,
            // OnEnable) until the whole set is on the object.
            kernel.SetActive(false);
            kernel.AddComponent<uFrameKernel>();
            kernel.AddComponent<Jekyll_GameSystemLoader>();
            // All types of the assembly that defines Jekyll_GameSystemLoader, fetched once and
            // used both for the filter and for the subclass check.
            var gameTypes = typeof(Jekyll_GameSystemLoader).Assembly.GetTypes();
            // A type is left out whenever any type in the assembly has it as its direct base
            // class, so only the ends of each inheritance chain are added: with MyLoader :
            // BaseLoader : SceneLoader, both concrete, only MyLoader gets a component.
            foreach (var type in gameTypes.Where(t => !t.IsAbstract && (typeof(SceneLoader).IsAssignableFrom(t) || typeof(SystemServiceMonoBehavior).IsAssignableFrom(t))))
                if (!gameTypes.Any(t => t.BaseType == type)) kernel.AddComponent(type);
            // Activating the object wakes every added component in one step.
            kernel.SetActive(true);
            SceneManager.LoadScene(FirstScene, LoadSceneMode.Additive);
            // Steps one frame at a time until the kernel reports loaded, for at most 600 frames.
            // If it never reports loaded, the loop just ends, with nothing printed or thrown.
            for (int i = 0; i < 600 && !uFrameKernel.IsKernelLoaded; i++) Engine.Frame();
            // These two further frames run in every case once the loop ends.
            Engine.Frames(2);
        }

        /// <summary>An object by its path from its root, inactive ones included.</summary>
        public static GameObject Find(string path)
        {
            // Splits the path into at most two parts: the root's name and the rest, which
            // Transform.Find resolves below that root. For example, "Canvas/Panel/Button" gives
            // "Canvas" and "Panel/Button".
            var parts = path.Split(new[] { '/' }, 2);
            // Scenes and roots are searched in order and the first match is returned, so with
            // duplicate root names the earlier one wins. A root with the right name but without
            // the child path does not end the search.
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
            // Blank lines are dropped without an echo.
            if (line.Length == 0) return;
            Console.WriteLine("> " + line);
            // Only the first space splits the line, so the rest stays whole for commands such as
            // lua, sequence or publish, whose text may hold spaces.
            var words = line.Split(new[] { ' ' }, 2);
            var rest = words.Length > 1 ? words[1].Trim() : "";
            // Any exception from a command is printed as one Error line, including a bad number or
            // a missing argument (an index past the end of args).
            try { Dispatch(words[0], rest); }
            catch (Exception ex) { Console.WriteLine("Error: " + ex.Message); }
        }

        void Dispatch(string command, string rest)
        {
            // The same text split into words, with repeated spaces ignored, for the commands that
            // take several numbers or names.
            var args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                // Without a number this steps one frame.
                case "frame": Engine.Frames(args.Length > 0 ? int.Parse(args[0]) : 1); break;
                // Parsed with the invariant culture, so "0.5" reads the same under any system
                // locale.
                case "wait": Engine.Wait(float.Parse(args[0], CultureInfo.InvariantCulture)); break;
                case "spawn": Spawn(rest); break;
                case "click": Click(rest); break;
                case "toggle": Toggle(rest); break;
                // Key names match KeyCode case-insensitively, so "space" gives KeyCode.Space. One
                // frame is then stepped so the press is seen.
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); Engine.Frame(); break;
                case "pause": Engine.Pause(); break;
                // Takes a kind, an object path and the other object's path. Any kind other than
                // "stay" sends the enter message.
                case "trigger": Trigger(args[0], args[1], args[2]); break;
                case "show": Show(rest); break;
                case "publish": Publish(rest); break;
                case "sequence": PixelCrushers.DialogueSystem.DialogueManager.PlaySequence(rest); break;
                case "lua": Console.WriteLine(PixelCrushers.DialogueSystem.Lua.Run(rest).AsString); break;
                case "touch":
                    // A touch at screen x and y. An optional third word names an object by path,
                    // and that object must exist.
                    HedgehogTeam.EasyTouch.EasyTouch.Raise(new Vector2(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture)),
                        args.Length > 2 ? Require(args[2]) : null);
                    break;
                // Unknown commands are printed, not thrown.
                default: Console.WriteLine("Unknown command: " + command); break;
            }
        }

        public static GameObject Spawn(string prefab)
        {
            // A name ending in ".prefab", or one naming an existing file, goes to Prefabs.Load.
            // Anything else is a Resources path, so "UI/Popup" loads Resources/UI/Popup.
            var template = prefab.EndsWith(".prefab") || File.Exists(prefab) ? Prefabs.Load(prefab) : Resources.Load<GameObject>(prefab);
            // A missing prefab is reported and null returned; nothing is thrown.
            if (template == null) { Console.WriteLine("No prefab " + prefab); return null; }
            var go = UnityEngine.Object.Instantiate(template);
            Console.WriteLine("Spawned " + go.name + " in " + go.scene.name);
            return go;
        }

        /// <summary>
        /// Turns a missing object into an exception, which Run prints as an Error line.
        /// </summary>
        static GameObject Require(string path)
        {
            var go = Find(path);
            if (go == null) throw new ArgumentException("No object " + path);
            return go;
        }

        static void Click(string path)
        {
            var go = Find(path);
            // If nothing is found, or the object has no Button, the click falls back to GUI.Click
            // on the same path, followed by one frame.
            var button = go == null ? null : go.GetComponent<Button>();
            if (button == null)
            {
                GUI.Click(path);
                Engine.Frame();
                return;
            }
            // When Press returns false, this is reported, not thrown.
            if (!button.Press()) Console.WriteLine(path + " is not active and interactable");
        }

        static void Toggle(string path)
        {
            // A missing object throws. A found object without a Toggle, or one that is not
            // interactable, is only reported.
            var toggle = Require(path).GetComponent<UnityEngine.UI.Toggle>();
            // This can only switch a toggle on.
            if (toggle == null || !toggle.IsInteractable()) Console.WriteLine(path + " is not an active, interactable toggle");
            else toggle.isOn = true;
        }

        static void Trigger(string kind, string path, string otherPath)
        {
            var other = Require(otherPath);
            // The other object needs a 2D collider to pass as the message argument. A
            // BoxCollider2D is added when it has none, and it stays on the object afterwards.
            var collider = other.GetComponent<Collider2D>() ?? other.AddComponent<BoxCollider2D>();
            // SendMessage calls the handler on every component of the target object.
            Require(path).SendMessage(kind == "stay" ? "OnTriggerStay2D" : "OnTriggerEnter2D", collider);
        }

        /// <summary>Publishes a command or event (a nested one by its full name, Outer+Inner), its public fields and properties set from the json.</summary>
        public static object Publish(string text)
        {
            var parts = text.Split(new[] { ' ' }, 2);
            // Searches every loaded assembly. A top-level type matches by short name or full name;
            // a nested one only by full name, such as "EncryptedStorage+CurrencyChangedEvent". The
            // first match in assembly order wins. Abstract and open generic types are skipped.
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => (t.Name == parts[0] && !t.IsNested || t.FullName == parts[0]) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                ?? throw new ArgumentException("No type " + parts[0]);
            // With no JSON the element is default, whose ValueKind is Undefined, so Build returns
            // the object just as constructed.
            var json = parts.Length > 1 ? JsonDocument.Parse(parts[1]).RootElement : default(JsonElement);
            var evt = Build(type, json);
            // Published through the kernel's event aggregator; the built object is also returned.
            uFrameKernel.EventAggregator.Publish(evt);
            return evt;
        }

        static object Build(Type type, JsonElement json)
        {
            // Reference types use their public constructor with the fewest parameters. Each
            // parameter gets its declared default, else zero for a value type, else null, so
            // (string name, int count = 3) is called with (null, 3). Value types are made by
            // Activator.
            var ctor = type.IsValueType ? null : type.GetConstructors().OrderBy(c => c.GetParameters().Length).First();
            var obj = ctor == null ? Activator.CreateInstance(type)
                : ctor.Invoke(ctor.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
            // Anything but a JSON object, such as an array or a number, leaves the object as
            // constructed.
            if (json.ValueKind != JsonValueKind.Object) return obj;
            foreach (var p in json.EnumerateObject())
            {
                var f = type.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
                var prop = type.GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
                // Each key must name a public instance field or property, matched
                // case-sensitively. A field wins over a property of the same name, and an unknown
                // key throws.
                var memberType = f?.FieldType ?? prop?.PropertyType ?? throw new ArgumentException("No member " + p.Name + " on " + type.Name);
                var value = Value(memberType, p.Value);
                if (f != null) f.SetValue(obj, value); else prop.SetValue(obj, value);
            }
            return obj;
        }

        /// <summary>A value from json: an enum by name, a record by its key, a nested object by its fields.</summary>
        static object Value(Type type, JsonElement v)
        {
            // Enums parse by name, case-insensitively. Because v.ToString() gives a number's raw
            // text, a JSON number parses as the enum's numeric value.
            if (type.IsEnum) return Enum.Parse(type, v.ToString(), true);
            // A string member takes the element's text, so a JSON number given for it becomes its
            // digits.
            if (type == typeof(string)) return v.ToString();
            // A JSON string for a type with a public one-string constructor goes through that
            // constructor, so "Quest_3_2" builds an EventDetailInfo.
            if (v.ValueKind == JsonValueKind.String && type.GetConstructor(new[] { typeof(string) }) != null) return Activator.CreateInstance(type, v.GetString());
            // A nested JSON object recurses into Build, which sets that type's own members.
            if (v.ValueKind == JsonValueKind.Object) return Build(type, v);
            // Numbers, booleans, arrays and null go to System.Text.Json's deserializer for the
            // member type.
            return v.Deserialize(type);
        }

        static void Show(string path)
        {
            var go = Find(path);
            if (go == null) { Console.WriteLine(path + ": not found"); return; }
            // Active state in the hierarchy and world position are always printed; the other parts
            // only when their component is present.
            var parts = new List<string> { "active=" + go.activeInHierarchy, "position=" + go.transform.position };
            // A legacy UI Text is preferred over a TextMeshPro text.
            var text = go.GetComponent<Text>()?.text ?? go.GetComponent<TMPro.TMP_Text>()?.text;
            if (text != null) parts.Add("text=\"" + text + "\"");
            var selectable = go.GetComponent<Selectable>();
            if (selectable != null) parts.Add("interactable=" + selectable.interactable);
            var toggle = go.GetComponent<UnityEngine.UI.Toggle>();
            if (toggle != null) parts.Add("isOn=" + toggle.isOn);
            Console.WriteLine(path + ": " + string.Join(" ", parts));
        }
    }
}
