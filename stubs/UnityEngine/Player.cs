// Stands in for the Unity player: the frame loop keeping pace with the wall clock, a text screen and touch input (see shared/DESIGN.md, "The engine stand-in").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        public const float kFrameTime = 1f / 30f;

        // Each command of the text screen also runs the clock this long.
        private const float kCommandTime = 1f;

        private static readonly Dictionary<string, Type[]> _scenes = new Dictionary<string, Type[]>();
        private static readonly Dictionary<Type, List<PrefabEdit>> _prefabEdits = new Dictionary<Type, List<PrefabEdit>>();
        private static readonly List<Action> _pendingInput = new List<Action>();
        private static readonly Dictionary<string, Func<string, string>> _commands = new Dictionary<string, Func<string, string>>();
        private static TextWriter _out;
        private static TextWriter _capture;

        // Raised each frame after the Update pass.
        public static event Action Updated;

        #region Scenes

        // What SceneManager builds for that name: one root object per type, named after it, with that component (serialized fields filled).
        public static void RegisterScene(string sceneName, params Type[] rootComponents)
        {
            _scenes[sceneName] = rootComponents;
        }

        internal static Type[] SceneRoots(string sceneName)
        {
            Type[] roots;
            return _scenes.TryGetValue(sceneName, out roots) ? roots : null;
        }

        // What Unity's editor set in a scene or prefab that the code doesn't give, for every object built with that component; paths are
        // of serialized fields from it: "field", "field.field", "field[i].field".

        // A value at the path. An array or list gives the length; its empty slots are filled.
        public static void RegisterPrefabValue(Type componentType, string fieldPath, object value)
        {
            AddEdit(componentType, new PrefabEdit(PrefabEdit.Kind.Value, fieldPath, value));
        }

        // Two fields that name one object: the field at fieldPath names the object at path (the one built for it goes).
        public static void RegisterPrefabReference(Type componentType, string fieldPath, string path)
        {
            AddEdit(componentType, new PrefabEdit(PrefabEdit.Kind.Reference, fieldPath, path));
        }

        // The object at fieldPath is a child of the object at parentPath (shown and hidden with it).
        public static void RegisterPrefabParent(Type componentType, string fieldPath, string parentPath)
        {
            AddEdit(componentType, new PrefabEdit(PrefabEdit.Kind.Parent, fieldPath, parentPath));
        }

        // The object at fieldPath is kept inactive until the code shows it.
        public static void RegisterPrefabInactive(Type componentType, string fieldPath)
        {
            AddEdit(componentType, new PrefabEdit(PrefabEdit.Kind.Inactive, fieldPath, null));
        }

        internal static IList<PrefabEdit> PrefabEdits(Type componentType)
        {
            List<PrefabEdit> edits;
            return _prefabEdits.TryGetValue(componentType, out edits) ? edits : new List<PrefabEdit>();
        }

        private static void AddEdit(Type componentType, PrefabEdit edit)
        {
            List<PrefabEdit> edits;
            if (!_prefabEdits.TryGetValue(componentType, out edits))
            {
                edits = new List<PrefabEdit>();
                _prefabEdits[componentType] = edits;
            }
            edits.RemoveAll(e => e.EditKind == edit.EditKind && e.Path == edit.Path);
            edits.Add(edit);
        }

        #endregion

        #region Frames

        // A fresh world: every object destroyed (DontDestroyOnLoad ones and prefabs too), clock at 0, input cleared.
        public static void Reset()
        {
            World.DestroyAll();
            Scheduler.Clear();
            Resources.Clear();
            SceneManager.Reset();
            GUI.Reset();
            Input.Clear();
            Application.Reset();
            EventSystem.current = null;
            _pendingInput.Clear();
            Time.Reset();
        }

        // One frame: Start, input, Update, coroutines, LateUpdate, OnGUI, end of frame, destroys, scene loads; then the clock moves on.
        public static void Frame()
        {
            Time._frameCount++;
            World.StartPass();
            foreach (var action in _pendingInput.ToArray())
            {
                World.Guard(action);
            }
            _pendingInput.Clear();
            World.UpdatePass("Update");
            foreach (var handler in Updated?.GetInvocationList() ?? new Delegate[0])
            {
                World.Guard((Action)handler);
            }
            Scheduler.Resume(false);
            World.UpdatePass("LateUpdate");
            GUI.BeginPass();
            World.Broadcast("OnGUI");
            GUI.EndPass();
            Scheduler.Resume(true);
            World.FlushDestroys();
            SceneManager.ProcessLoads();
            Input.Clear();
            Time.Tick();
        }

        // Runs frames for that long on the wall clock, as the player did: the clock the game reads (DateTime.Now) moves with it.
        public static void Wait(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / kFrameTime - 1e-3);
            var wallClock = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; i < frames; i++)
            {
                Frame();
                var ahead = (i + 1) * kFrameTime - wallClock.Elapsed.TotalSeconds;
                if (ahead > 0)
                {
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }
        }

        #endregion

        #region Text screen

        // A command of the host's own (e.g. one that acts for another person through the server stand-in): its argument in, what it prints out.
        public static void AddCommand(string name, Func<string, string> run)
        {
            _commands[name.ToLowerInvariant()] = run;
        }

        internal static void Print(string line)
        {
            (_capture ?? _out ?? Console.Out).WriteLine(line);
        }

        // One command of the text screen; returns what it printed (the game's log lines included).
        public static string Execute(string commandLine)
        {
            var previous = _capture;
            var output = new StringWriter();
            _capture = output;
            try
            {
                Dispatch(commandLine.Trim());
            }
            finally
            {
                _capture = previous;
            }
            return output.ToString();
        }

        // The host's loop: a prompt, a command, its output; ends at quit, the end of input or Application.Quit().
        public static void Run(TextReader input, TextWriter output)
        {
            var previous = _out;
            _out = output;
            try
            {
                while (!Application._quitRequested)
                {
                    output.Write("> ");
                    output.Flush();
                    var line = input.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    output.Write(Execute(line));
                    output.Flush();
                    if (line.Trim() == "quit")
                    {
                        break;
                    }
                }
            }
            finally
            {
                _out = previous;
            }
        }

        private static void Dispatch(string line)
        {
            var parts = line.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
            var command = parts.Length > 0 ? parts[0].ToLowerInvariant() : "";
            var arg = parts.Length > 1 ? parts[1] : null;
            switch (command)
            {
                case "":
                    return;
                case "show":
                    Print(ScreenText());
                    Wait(kCommandTime);
                    return;
                case "click":
                    if (arg != null)
                    {
                        Click(line.Substring(line.IndexOf(' ') + 1).Trim());
                    }
                    break;
                case "drag":
                    if (parts.Length == 3)
                    {
                        Drag(arg, parts[2].Trim());
                    }
                    break;
                case "type":
                    if (arg != null)
                    {
                        Type(arg, parts.Length == 3 ? parts[2] : "");
                    }
                    break;
                case "key":
                    KeyCode key;
                    if (arg != null && Enum.TryParse(arg, true, out key))
                    {
                        Input._keysDown.Add(key);
                    }
                    else
                    {
                        Print("no key named " + arg);
                    }
                    break;
                case "wait":
                    float seconds;
                    if (arg != null && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        Wait(seconds);
                    }
                    else
                    {
                        Print("wait SECONDS");
                    }
                    return;
                case "quit":
                    Application._quitRequested = true;
                    return;
                default:
                    Func<string, string> run;
                    if (_commands.TryGetValue(command, out run))
                    {
                        Print(run(parts.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : ""));
                        Wait(kCommandTime);
                        return;
                    }
                    Print("commands: show | click NAME | drag NAME TO_NAME | type NAME TEXT | key NAME | wait SECONDS | quit");
                    return;
            }
            if (arg == null || (command == "drag" && parts.Length < 3))
            {
                Print("usage: " + command + (command == "drag" ? " NAME TO_NAME" : command == "type" ? " NAME TEXT" : " NAME"));
            }
            Wait(kCommandTime);
        }

        // The active objects of the loaded scene and of DontDestroyOnLoad as a tree (with texts, inputs, toggles, slider values
        // and the sprites code set), then what OnGUI drew.
        private static string ScreenText()
        {
            var text = new StringBuilder();
            foreach (var root in World.Roots())
            {
                Describe(root, 0, text);
            }
            foreach (var item in GUI._lastDrawn)
            {
                text.AppendLine(item);
            }
            return text.ToString().TrimEnd('\n', '\r');
        }

        private static void Describe(GameObject go, int level, StringBuilder text)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            text.Append(' ', level * 2).Append(World.Label(go));
            var label = go.GetComponent<Text>();
            var input = go.GetComponent<InputField>();
            var toggle = go.GetComponent<Toggle>();
            var slider = go.GetComponent<Slider>();
            var image = go.GetComponent<Image>();
            if (label != null)
            {
                text.Append(" \"").Append(label.text).Append('"');
            }
            if (input != null)
            {
                text.Append(" input \"").Append(input.text).Append('"');
            }
            if (toggle != null)
            {
                text.Append(toggle.isOn ? " [x]" : " [ ]");
            }
            if (slider != null)
            {
                text.Append(" value ").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            }
            if (image != null && image.enabled && image.sprite != null)
            {
                text.Append(" sprite ").Append(image.sprite.name);
            }
            text.AppendLine();
            foreach (Transform child in go.transform)
            {
                Describe(child.gameObject, level + 1, text);
            }
        }

        // The one active object of that name (or path A/B); prints why not when there is none or more than one.
        private static GameObject Target(string name)
        {
            var found = World.FindActive(name);
            if (found.Count == 1)
            {
                return found[0];
            }
            if (found.Count > 1)
            {
                Print("ambiguous: " + name + " is " + string.Join(", ", found.Select(World.LabelPath)));
            }
            else
            {
                Print("no active object named " + name);
            }
            return null;
        }

        private static void Click(string name)
        {
            if (World.FindActive(name).Count == 0 && GUI.HasButton(name))
            {
                GUI._pendingClick = name;
                return;
            }
            var go = Target(name);
            if (go == null)
            {
                return;
            }
            if (!Pointer.TakesRaycasts(go))
            {
                Print(name + " takes no clicks (a CanvasGroup blocks them)");
                return;
            }
            Input._mouseDown = true;
            _pendingInput.Add(() => Pointer.Click(go));
        }

        private static void Drag(string from, string to)
        {
            var a = Target(from);
            var b = Target(to);
            if (a == null || b == null)
            {
                return;
            }
            Input._mouseDown = true;
            _pendingInput.Add(() => Pointer.Drag(a, b));
        }

        private static void Type(string name, string value)
        {
            var go = Target(name);
            if (go == null)
            {
                return;
            }
            var field = go.GetComponent<InputField>();
            if (field == null)
            {
                Print(name + " is not an InputField");
                return;
            }
            _pendingInput.Add(() => field.TypeText(value));
        }

        #endregion
    }
}
