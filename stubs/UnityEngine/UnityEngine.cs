// A plain stand-in for Unity's engine, which can't run here: only what the game's scripts call, written
// from those calls. It is not Unity's code. The host builds the objects and runs frames with PlayerLoop.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // Only game objects are destroyed here: the object and its children leave the scene for good.
        public static void Destroy(Object obj)
        {
            // Destroy here takes only game objects and removes them at once; Unity also destroys
            // single components and finishes destruction after the current frame.
            GameObject go = (GameObject)obj;
            foreach (GameObject g in go.Tree())
            {
                g.destroyed = true;
                PlayerLoop.Objects.Remove(g);
            }
            go.transform.SetParent(null);
        }

        /// <summary>
        /// Unity also accepts a component here and keeps its game object; this cast fails for a
        /// component.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        // Only components on active objects are found.
        public static Object FindObjectOfType(Type type)
        {
            return PlayerLoop.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .FirstOrDefault(type.IsInstanceOfType);
        }

        public override string ToString()
        {
            // Unity's ToString adds the type in parentheses after the name; here only the name is
            // returned.
            return name;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here: changing it runs no OnEnable or OnDisable, unlike in Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        private readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        // Runs the first step now and one more each frame.
        public void StartCoroutine(IEnumerator routine)
        {
            // Every yielded value, a WWW or a wait object included, lasts exactly one frame here;
            // Unity waits for the download or the time asked for.
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
        }

        internal void StepCoroutines()
        {
            coroutines.RemoveAll(routine => !routine.MoveNext());
        }

        // The scripts' own Awake, Start, ... and sent messages are found by name, public or not.
        internal void Call(string method, params object[] args)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        internal bool destroyed;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            PlayerLoop.Objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            if (component is MonoBehaviour behaviour)
            {
                // Awake runs here even on an inactive object; Unity delays Awake until the object
                // first becomes active.
                behaviour.Call("Awake");
                if (activeInHierarchy)
                {
                    behaviour.Call("OnEnable");
                }
            }
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            component.name = name;
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        // OnEnable and OnDisable run on every behaviour below whose active state in the hierarchy changes.
        public void SetActive(bool value)
        {
            List<GameObject> tree = Tree().ToList();
            List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            for (int i = 0; i < tree.Count; i++)
            {
                if (tree[i].activeInHierarchy != before[i])
                {
                    foreach (MonoBehaviour behaviour in tree[i].components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
                    {
                        behaviour.Call(before[i] ? "OnDisable" : "OnEnable");
                    }
                }
            }
        }

        internal IEnumerable<GameObject> Tree()
        {
            return transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        // A child by name, active or not; '/' goes down a path.
        public Transform Find(string n)
        {
            string[] names = n.Split('/', 2);
            Transform child = children.FirstOrDefault(c => c.name == names[0]);
            return names.Length == 1 || child == null ? child : child.Find(names[1]);
        }
    }

    public class RectTransform : Transform
    {
    }

    public class AudioSource : Behaviour
    {
    }

    // The host's handle on the engine: the scene's objects and the frame loop.
    public static class PlayerLoop
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly Queue<(string target, string method, string arg)> messages = new Queue<(string, string, string)>();

        // The phone's answer to the game: delivered at the start of the next frame to each behaviour of the
        // active object of that name.
        public static void UnitySendMessage(string target, string method, string arg)
        {
            messages.Enqueue((target, method, arg));
        }

        // Runs one frame: sent messages, due Starts, FixedUpdate, one step of each coroutine, LateUpdate.
        public static void RunFrame()
        {
            for (int n = messages.Count; n > 0; n--)
            {
                (string target, string method, string arg) = messages.Dequeue();
                GameObject go = Objects.FirstOrDefault(g => g.name == target && g.activeInHierarchy);
                foreach (MonoBehaviour behaviour in go?.GetComponents<MonoBehaviour>() ?? new MonoBehaviour[0])
                {
                    behaviour.Call(method, arg);
                }
            }
            List<MonoBehaviour> live = Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            void Each(Action<MonoBehaviour> step)
            {
                foreach (MonoBehaviour behaviour in live)
                {
                    if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    {
                        step(behaviour);
                    }
                }
            }
            Each(b =>
            {
                if (!b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
            });
            // No Update is ever called here, unlike Unity, where Update runs each frame before
            // coroutines resume and LateUpdate runs.
            Each(b => b.Call("FixedUpdate"));
            Each(b => b.StepCoroutines());
            Each(b => b.Call("LateUpdate"));
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(Vector3 a, float d) => d * a;

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    // Keeps the Euler angles it was made from.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        /// <summary>
        /// Angles are kept as given, negative ones included; Unity's eulerAngles reports each angle
        /// between 0 and 360.
        /// </summary>
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 seconds here; Unity's deltaTime is the real time since
        /// the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// This is a settable field here; in Unity, platform is read-only and reports the real
        /// platform.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
    }

    public class Texture2D
    {
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }

        public override string ToString() => $"{rect.width}x{rect.height}";
    }

    // Fetches file:// and http(s):// URLs with .NET, at once; error is set when that fails.
    public class WWW
    {
        private static readonly HttpClient http = new HttpClient();
        private readonly byte[] bytes;
        public string error;

        public WWW(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    bytes = File.ReadAllBytes(uri.LocalPath);
                }
                else if (uri.Scheme == "http" || uri.Scheme == "https")
                {
                    // The download finishes inside the constructor and blocks the caller, while
                    // Unity's WWW loads in the background.
                    bytes = http.GetByteArrayAsync(uri).GetAwaiter().GetResult();
                }
                else
                {
                    error = "unsupported URL: " + url;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        // Width and height come from the PNG header.
        public Texture2D texture => new Texture2D(BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20)));
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static int buildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = buildIndex };

        // Destroys the root objects that DontDestroyOnLoad did not keep; the host builds the new scene.
        public static void LoadScene(int sceneBuildIndex)
        {
            // Roots are destroyed at once here; in Unity the load completes in the next frame.
            foreach (GameObject root in PlayerLoop.Objects.Where(g => g.transform.parent == null && !g.keep).ToList())
            {
                Object.Destroy(root);
            }
            buildIndex = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private Action listeners;

            public void AddListener(Action call)
            {
                listeners += call;
            }

            public void Invoke()
            {
                listeners?.Invoke();
            }
        }
    }
}
