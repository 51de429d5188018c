// Stand-in for the Unity engine (UnityEngine): objects, components, the scene and its frame loop.
// It does only what the game's scripts rely on. Engine holds the host-side calls, which Unity itself
// makes: clearing the scene, loading it once the host has built it, and running one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones the whole tree into the scene at the given place and wakes the clones.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.CloneTree(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return copy;
        }

        /// <summary>
        /// The object and its children go at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            if (obj != null)
            {
                Engine.destroyQueue.Add(obj);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject obj in Engine.objects)
            {
                if (obj.activeInHierarchy)
                {
                    found.AddRange(obj.Components<T>());
                }
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        /// <summary>
        /// Adds the object to the scene. RectTransform among the types makes it a UI object.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name)
        {
            // Matches the exact name only. Unity's GameObject.Find also accepts a path with
            // slashes, which here matches no object unless one is named that way.
            return Engine.objects.Find(obj => obj.name == name && obj.activeInHierarchy);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            // Includes components on inactive children, and on the object itself when it is
            // inactive. Unity's GetComponentsInChildren<T>() skips inactive objects unless
            // includeInactive is passed.
            List<T> found = new List<T>(Components<T>());
            foreach (Transform child in transform.children)
            {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }

        internal IEnumerable<T> Components<T>()
        {
            foreach (Component component in components.ToArray())
            {
                if (component is T found)
                {
                    yield return found;
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            Engine.Wake(this);
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        /// <summary>
        /// Behaviours that become active for the first time wake; deactivating stops coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            // No OnEnable or OnDisable is sent here, while Unity calls them on activation and
            // deactivation.
            activeSelf = value;
            if (value)
            {
                Engine.Wake(this);
            }
            else
            {
                Engine.coroutines.RemoveAll(routine => !routine.owner.gameObject.activeInHierarchy);
            }
        }

        internal GameObject CloneTree(Transform parent)
        {
            GameObject copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = tag;
            copy.activeSelf = activeSelf;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.rotation = transform.rotation;
            for (int i = 1; i < components.Count; i++)
            {
                copy.Attach(components[i].Clone());
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CloneTree(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Copies every field value, as Unity copies a prefab's components.
        /// </summary>
        internal virtual Component Clone()
        {
            // References that a component holds to objects inside the original tree still point at
            // the originals in the copy; Unity remaps such references to the matching clones.
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake;
        internal bool started;

        internal override Component Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone();
            copy.awake = false;
            copy.started = false;
            return copy;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Send(this, methodName));
        }

        /// <summary>
        /// Runs the routine at once up to its first yield, then once a frame as it asks.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            if (coroutine.Advance())
            {
                Engine.coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.now + time));
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public int childCount => children.Count;

        /// <summary>
        /// The parent's position plus localPosition; the parent's rotation and scale are not applied.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Keeps the world position.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }
    }

    public class RectTransform : Transform
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        int resumeFrame;
        double resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Due => Engine.frame >= resumeFrame && Engine.Reached(resumeTime);

        /// <summary>
        /// Runs to the next yield: null waits for the next frame, WaitForSeconds for that much time.
        /// </summary>
        internal bool Advance()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            resumeFrame = Engine.frame + 1;
            // Any other yielded value, a Coroutine or nested IEnumerator included, waits one frame
            // here, whereas Unity waits until the nested routine ends.
            resumeTime = routine.Current is WaitForSeconds wait ? Engine.now + wait.seconds : 0;
            return true;
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// The host's side of the engine: what Unity does around the scripts.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double now;
        internal static int frame;
        static bool loaded;

        /// <summary>
        /// Empties the scene and sets the clock, the touch and the network back, for a new scene.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            Rigidbody.contacts.Clear();
            LeanTween.tweens.Clear();
            loaded = false;
            now = 0;
            frame = 0;
            Input.mousePosition = Vector3.zero;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>
        /// Wakes every behaviour of the active objects, once the host has set every field.
        /// </summary>
        public static void LoadScene()
        {
            loaded = true;
            foreach (GameObject obj in objects.ToArray())
            {
                if (obj.transform.parent == null)
                {
                    Wake(obj);
                }
            }
        }

        public static void RunFrame(float step)
        {
            frame++;
            now += step;
            Time.deltaTime = step;
            // Physics advances once per frame by the frame's step, and no FixedUpdate or
            // LateUpdate is sent. Unity runs FixedUpdate on its own fixed step and sends
            // LateUpdate after Update.
            Rigidbody.Step(step);

            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject obj in objects.ToArray())
            {
                behaviours.AddRange(obj.Components<MonoBehaviour>());
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && Running(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && Running(behaviour))
                {
                    Send(behaviour, "Update");
                }
            }
            LeanTween.Step(step);

            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.Due && !coroutine.Advance())
                {
                    coroutines.Remove(coroutine);
                }
            }
            foreach ((MonoBehaviour owner, string method, double time) invoke in invokes.ToArray())
            {
                if (Reached(invoke.time))
                {
                    invokes.Remove(invoke);
                    Send(invoke.owner, invoke.method);
                }
            }

            foreach (GameObject obj in destroyQueue.ToArray())
            {
                obj.transform.parent?.children.Remove(obj.transform);
                Remove(obj);
            }
            destroyQueue.Clear();
            coroutines.RemoveAll(coroutine => coroutine.owner.gameObject.destroyed);
            invokes.RemoveAll(invoke => invoke.owner.gameObject.destroyed);
        }

        internal static bool Reached(double time)
        {
            // Frames of a float step add up with rounding; a millionth of a second is close enough.
            return now >= time - 1e-6;
        }

        static bool Running(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.gameObject.destroyed;
        }

        static void Remove(GameObject obj)
        {
            // No OnDestroy is sent, unlike Unity.
            obj.destroyed = true;
            objects.Remove(obj);
            foreach (Transform child in obj.transform.children)
            {
                Remove(child.gameObject);
            }
        }

        internal static void Wake(GameObject obj)
        {
            if (!loaded || !obj.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in obj.Components<MonoBehaviour>())
            {
                if (!behaviour.awake)
                {
                    behaviour.awake = true;
                    Send(behaviour, "Awake");
                }
            }
            foreach (Transform child in obj.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        /// <summary>
        /// Calls a message by name, private or public, as Unity does.
        /// </summary>
        internal static object Send(MonoBehaviour behaviour, string method, params object[] args)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null)
            {
                return null;
            }
            // With DoNotWrapExceptions, a script's exception leaves RunFrame at once and the rest
            // of the frame is not run; Unity logs the exception and goes on with the other
            // scripts.
            return info.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, info.GetParameters().Length == 0 ? null : args, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
