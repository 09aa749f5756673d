// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call,
// doing what Unity does with them as far as these scripts can tell. The player loop is in Engine.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies a prefab into the scene; fields of the copy's components that pointed inside the
        /// prefab point inside the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // This stub ignores the rotation, writes the position into localPosition and casts the
            // original to GameObject. Unity instead applies the rotation, places the copy in world
            // space and accepts any Object.
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy((GameObject)original, map);
            foreach (var c in map.Values.OfType<MonoBehaviour>())
            {
                foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) { f.SetValue(c, mapped); }
                }
            }
            copy.transform.localPosition = position;
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Skip(1))
            {
                var cc = c.Clone();
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in original.transform.children)
            {
                Copy(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Only a GameObject can be passed here, and the delay counts fixed steps. Unity's
            // Destroy also takes components and other objects.
            Engine.destroys.Add(((GameObject)obj, Engine.steps + Engine.Steps(t)));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        /// <summary>
        /// A new object is a root of the loaded scene; every transform is a RectTransform.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, while Unity gives a new GameObject a
            // plain Transform.
            AddComponent<RectTransform>();
            Engine.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// This object and its descendants, active ones only.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : class
        {
            if (!activeInHierarchy) { return new T[0]; }
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        public readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// A direct child by name, inactive ones too.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        /// <summary>
        /// Positions are kept local, as the scripts ask with worldPositionStays false.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            // A null parent throws in this stub when p.children is read, whereas Unity accepts
            // null and makes the object a root.
            Detach();
            parent = p;
            p.children.Add(this);
        }

        internal void Detach()
        {
            if (parent != null) { parent.children.Remove(this); } else { Engine.roots.Remove(gameObject); }
            parent = null;
        }

        public void Translate(Vector3 translation)
        {
            localPosition = localPosition + translation;
        }
    }

    public class RectTransform : Transform { }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        /// <summary>
        /// The angles are ignored and the default value is returned, while Unity builds the
        /// matching rotation.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion();
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public class Sprite : Object { }

    public class AudioSource : Component
    {
        public void Play()
        {
            Console.WriteLine("[sound] " + gameObject.name);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Prefabs and sprites by path, registered by the host.
        /// </summary>
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out var asset) ? asset : null;
        public static Object Load(string path, Type systemTypeInstance) => systemTypeInstance.IsInstanceOfType(Load(path)) ? Load(path) : null;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static int targetFrameRate;
        public static RuntimePlatform platform;
        public static event Action quitting;

        public static void Quit()
        {
            // Only the event is raised and the process keeps running, whereas Unity's player shuts
            // down.
            quitting?.Invoke();
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color32 color;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
        /// <summary>
        /// Wired by the host; Engine.Click runs it.
        /// </summary>
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The switch happens at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pending = sceneName;
        }
    }
}
