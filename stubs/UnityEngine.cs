// Stand-in for the Unity engine (UnityEngine and UnityEngine.SceneManagement): a plain in-memory
// scene of GameObjects with components and transforms, prefs, input, time and the frame loop, driven
// by a host program through Engine. It has no renderer, no sound output and no collision detection:
// the host reports contacts with Engine.Contact.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>A deep copy of a prefab with its children and components, named with "(Clone)".</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // The original is cast to GameObject, so passing a Component throws here, unlike
            // Unity, which clones the component's whole object and returns the copied component.
            GameObject copy = Engine.Clone((GameObject)(Object)original, null, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in map.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object reference && map.TryGetValue(reference, out Object copied))
                            field.SetValue(component, copied);
            }
            Engine.AwakeAll(map.Values.OfType<MonoBehaviour>().ToList());
            return (T)(Object)copy;
        }

        /// <summary>
        /// Only a GameObject is taken out, and at once: a Component passed here is left in place,
        /// unlike Unity, which removes the component and defers the destruction to the end of the
        /// frame.
        /// </summary>
        public static void Destroy(Object target)
        {
            if (target is GameObject gameObject)
                Engine.Remove(gameObject, true);
        }

        public static void Destroy(Object target, float delay)
        {
            Engine.destroyAt.Add((target, Engine.gameTime + delay));
        }

        /// <summary>The active objects' components of that type in the loaded scene.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.sceneObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene, destroyed;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.sceneObjects.Add(this);
            inScene = true;
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity, and a behaviour
        /// first activated here gets Awake at the next Engine.Frame rather than during this call.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            return Engine.sceneObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.sceneObjects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Writes to standard output, where Unity sends the message to its log as Debug.Log does.
        /// </summary>
        public static void print(object message) { Console.WriteLine(message); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.timers.Add(new Engine.Timer { target = this, method = methodName, due = Engine.gameTime + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.timers.RemoveAll(t => t.target == this && t.method == methodName);
        }
    }

    /// <summary>Position and rotation are kept local to the parent; the world ones follow it.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentTransform;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            // The parent's scale is left out of the world position, unlike Unity: with a parent at
            // (0, 0, 10) scaled 2 and a local position of (0, 0, 1), this gives z 11 where Unity
            // gives 12.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) { position = position + rotation * translation; }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
    }

    /// <summary>The host's side of the engine: scenes, the frame loop and contacts.</summary>
    public static class Engine
    {
        public const float FrameStep = 1f / 60;

        internal class Timer { public MonoBehaviour target; public string method; public float due, repeat; }

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<(Object target, float due)> destroyAt = new List<(Object, float)>();
        internal static float gameTime;
        internal static int loadedIndex;
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<(Task task, Action then)> replies = new List<(Task, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Register(int buildIndex, Action build) { scenes[buildIndex] = build; }

        internal static void Load(int buildIndex)
        {
            foreach (GameObject gameObject in sceneObjects)
                gameObject.inScene = false;
            sceneObjects.Clear();
            timers.Clear();
            destroyAt.Clear();
            loadedIndex = buildIndex;
            scenes[buildIndex]();
            AwakeAll(sceneObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList());
        }

        /// <summary>Takes a built object and its children out of the scene, to be instantiated later.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            Remove(gameObject, false);
            return gameObject;
        }

        internal static void Remove(GameObject gameObject, bool destroy)
        {
            if (destroy)
            {
                gameObject.destroyed = true;
                gameObject.transform.parentTransform?.children.Remove(gameObject.transform);
                gameObject.transform.parentTransform = null;
            }
            gameObject.inScene = false;
            sceneObjects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children.ToList())
                Remove(child.gameObject, false);
        }

        internal static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component copied = component.Copy();
                copied.gameObject = copy;
                if (copied is MonoBehaviour behaviour)
                    behaviour.awoken = behaviour.started = false;
                copy.components.Add(copied);
                map[component] = copied;
            }
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static void AwakeAll(List<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.awoken && b.gameObject.activeInHierarchy))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        /// <summary>Runs a reply's follow-up on the next frame after the reply came in.</summary>
        internal static void AfterTask(Task task, Action then)
        {
            lock (replies) replies.Add((task, then));
        }

        /// <summary>One frame: replies, Awake and Start of new components, rigidbodies, Update,
        /// Invoke timers and delayed Destroy (in scaled time), then LateUpdate.</summary>
        public static void Frame()
        {
            List<(Task task, Action then)> arrived;
            lock (replies)
            {
                arrived = replies.ToList();
                replies.Clear();
            }
            foreach ((Task task, Action then) in arrived)
            {
                task.Wait(TimeSpan.FromSeconds(10));
                Run(then, "reply");
            }
            Time.deltaTime = FrameStep * Time.timeScale;
            gameTime += Time.deltaTime;
            Input.NextFrame();

            AwakeAll(Behaviours());
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (Rigidbody body in FindObjectsOfType<Rigidbody>())
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, "Update");
            foreach (Timer timer in timers.Where(t => t.due <= gameTime).ToList())
            {
                if (timer.repeat > 0)
                    timer.due += timer.repeat;
                else
                    timers.Remove(timer);
                if (timer.target.gameObject.inScene)
                    Call(timer.target, timer.method);
            }
            foreach ((Object target, float due) in destroyAt.Where(d => d.due <= gameTime).ToList())
            {
                destroyAt.Remove((target, due));
                Object.Destroy(target);
            }
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, "LateUpdate");
        }

        /// <summary>Runs frames for that many seconds at the frame step.</summary>
        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds / FrameStep); frame++)
                Frame();
        }

        /// <summary>A contact between two objects: OnTriggerEnter when either collider is a trigger,
        /// else OnCollisionEnter, sent to the components of both.</summary>
        public static void Contact(GameObject first, GameObject second)
        {
            bool trigger = (first.GetComponent<Collider>()?.isTrigger ?? false) || (second.GetComponent<Collider>()?.isTrigger ?? false);
            Send(first, second, trigger);
            Send(second, first, trigger);
        }

        static void Send(GameObject receiver, GameObject other, bool trigger)
        {
            object argument = trigger ? other.GetComponent<Collider>() : new Collision { gameObject = other };
            foreach (MonoBehaviour behaviour in receiver.components.OfType<MonoBehaviour>().ToList())
                Call(behaviour, trigger ? "OnTriggerEnter" : "OnCollisionEnter", argument);
        }

        static T[] FindObjectsOfType<T>() { return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        static List<MonoBehaviour> Behaviours()
        {
            return sceneObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
        }

        /// <summary>Calls a message by name, private methods included; as in Unity, an exception is
        /// printed and the loop goes on.</summary>
        static void Call(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            if (!behaviour.gameObject.inScene)
                return;
            var key = (behaviour.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                Run(() => method.Invoke(behaviour, arguments), behaviour.GetType().Name + "." + message);
        }

        static void Run(Action action, string what)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Exception cause = exception is TargetInvocationException ? exception.InnerException : exception;
                Console.Error.WriteLine("exception in " + what + ": " + cause.GetType().Name + ": " + cause.Message);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Camera : Behaviour
    {
        /// <summary>The camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public class Animator : Behaviour { }

    public class AudioClip : Object { }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    /// <summary>Plays nothing; keeps the clip it last played, while it is enabled.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        public AudioClip lastPlayed;

        public void PlayOneShot(AudioClip clip)
        {
            if (enabled)
                lastPlayed = clip;
        }

        public void Stop() { lastPlayed = null; }
    }

    public enum FogMode { Linear }

    public static class RenderSettings
    {
        public static Color ambientLight, fogColor;
        public static FogMode fogMode;
        public static float fogStartDistance, fogEndDistance;
        public static Material skybox;
    }

    public static class Application
    {
        public static string openedURL;

        public static void OpenURL(string url)
        {
            // Opens nothing: the URL is printed and kept in openedURL, unlike Unity, which hands
            // it to the platform.
            Console.WriteLine("open " + url);
            openedURL = url;
        }
    }

    /// <summary>Scaled frame time, set by the frame loop.</summary>
    public static class Time
    {
        /// <summary>
        /// Set to FrameStep times timeScale at each Engine.Frame (1/60 at scale 1), unlike Unity,
        /// where it follows the real time between frames.
        /// </summary>
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode { Space, Escape, N, LeftArrow, RightArrow }

    /// <summary>Keys pressed and released by the host take effect on the next frame, one change of a
    /// key a frame.</summary>
    public static class Input
    {
        public static Vector3 acceleration;
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Queue<(KeyCode key, bool press)> changes = new Queue<(KeyCode, bool)>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static void Press(KeyCode key) { changes.Enqueue((key, true)); }
        public static void Release(KeyCode key) { changes.Enqueue((key, false)); }

        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            while (changes.Count > 0 && !down.Contains(changes.Peek().key) && !up.Contains(changes.Peek().key))
            {
                (KeyCode key, bool press) = changes.Dequeue();
                if (press && held.Add(key))
                    down.Add(key);
                else if (!press && held.Remove(key))
                    up.Add(key);
            }
        }
    }

    /// <summary>Kept in memory for the process, across scene loads.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object value) && value is int number ? number : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out object value) && value is float number ? number : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object value) && value is string text ? text : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }
    }

    /// <summary>Euler angles in degrees, applied z, then x, then y, as the engine does.</summary>
    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float length = Vector3.Distance(axis, new Vector3(0, 0, 0));
            double half = angle * Math.PI / 360;
            float s = (float)Math.Sin(half) / length;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);
        }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public Vector3 eulerAngles
        {
            get
            {
                double sinX = Math.Clamp(2 * (w * x - y * z), -1, 1);
                double angleX = Math.Asin(sinX);
                double angleY = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                double angleZ = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(angleX), Degrees(angleY), Degrees(angleZ));
            }
        }

        static float Degrees(double radians)
        {
            double degrees = radians * 180 / Math.PI;
            return (float)(degrees < 0 ? degrees + 360 : degrees);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            double weightA = 1 - t, weightB = t;
            if (dot < 0.9995)
            {
                double angle = Math.Acos(dot);
                weightA = Math.Sin((1 - t) * angle) / Math.Sin(angle);
                weightB = Math.Sin(t * angle) / Math.Sin(angle);
            }
            var q = new Quaternion((float)(a.x * weightA + b.x * weightB), (float)(a.y * weightA + b.y * weightB), (float)(a.z * weightA + b.z * weightB), (float)(a.w * weightA + b.w * weightB));
            float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var t = new Vector3(2 * (q.y * v.z - q.z * v.y), 2 * (q.z * v.x - q.x * v.z), 2 * (q.x * v.y - q.y * v.x));
            return v + q.w * t + new Vector3(q.y * t.z - q.z * t.y, q.z * t.x - q.x * t.z, q.x * t.y - q.y * t.x);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Clamp01(float value) { return Math.Clamp(value, 0, 1); }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        /// <summary>Lerps the short way round the circle.</summary>
        public static float LerpAngle(float a, float b, float t)
        {
            float delta = (b - a) - 360 * (float)Math.Floor((b - a) / 360);
            if (delta > 180)
                delta -= 360;
            return a + delta * Clamp01(t);
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned, unlike Unity's float Range,
        /// which includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (max - min) * (float)generator.NextDouble(); }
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
        /// <summary>Replaces the loaded scene with the one the host registered for that index.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.Load(sceneBuildIndex); }

        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.loadedIndex }; }
    }
}
