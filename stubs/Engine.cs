// Stand-in for Unity's player loop, for the host (example/) and the tests: the loaded scene, its
// frames, scene switches, clicks and waits.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// The root objects of the loaded scene.
        /// </summary>
        public static readonly List<GameObject> roots = new List<GameObject>();
        /// <summary>
        /// Scene builders by name, registered by the host.
        /// </summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;

        internal static string pending;
        internal static int steps;
        internal static readonly List<(GameObject obj, int due)> destroys = new List<(GameObject, int)>();

        internal static int Steps(float seconds) => (int)Math.Round(seconds / Time.fixedDeltaTime);

        /// <summary>
        /// Drops the old scene, builds the new one and wakes and starts its objects.
        /// </summary>
        public static void Load(string name)
        {
            roots.Clear();
            destroys.Clear();
            pending = null;
            scene = name;
            scenes[name]();
            WakeAndStart();
        }

        /// <summary>
        /// One frame: Awake, Start, the player's input, one fixed step while time runs, Update, the
        /// destroys that are due and a pending scene switch.
        /// </summary>
        public static void Frame(Action input = null)
        {
            WakeAndStart();
            input?.Invoke();
            if (Time.timeScale > 0)
            {
                steps++;
                Call("FixedUpdate", b => b.started);
            }
            Call("Update", b => b.started);
            foreach (var d in destroys.Where(d => d.due <= steps).ToList())
            {
                destroys.Remove(d);
                d.obj.transform.Detach();
            }
            if (pending != null) { Load(pending); }
        }

        /// <summary>
        /// Clicks the active, interactable button of that name; false where there is none.
        /// </summary>
        public static bool Click(string name)
        {
            var button = Active(roots).Where(g => g.name == name).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.interactable);
            if (button == null) { return false; }
            Frame(button.onClick);
            return true;
        }

        public static void Wait(float seconds)
        {
            for (int i = Steps(seconds); i > 0; i--) { Frame(); }
        }

        static IEnumerable<GameObject> Active(IEnumerable<GameObject> objects)
        {
            return objects.Where(g => g.activeSelf).SelectMany(g => Active(g.transform.children.Select(c => c.gameObject)).Prepend(g));
        }

        static void WakeAndStart()
        {
            Call("Awake", b => !b.awoken && (b.awoken = true));
            Call("Start", b => !b.started && (b.started = true));
        }

        /// <summary>
        /// Calls the method, private ones too, on each behaviour that is still active when its turn
        /// comes and that the filter takes.
        /// </summary>
        static void Call(string method, Func<MonoBehaviour, bool> which)
        {
            foreach (var b in Active(roots).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (b.gameObject.activeInHierarchy && which(b))
                {
                    b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
                }
            }
        }
    }
}
