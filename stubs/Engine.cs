// Stand-in for the game engine's player loop and its statics (Time, Input, Screen, Application, GUI, Debug, Physics, SystemInfo); the host drives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: it boots a scene, runs frames and sets input.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<MonoBehaviour> awakeAfterSetup = new List<MonoBehaviour>();
        internal static bool settingUp;
        internal static string pendingLevel;
        internal static int frame, bootFrame;
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly List<GameObject> taps = new List<GameObject>();

        /// <summary>Sets up the objects of a scene that is being loaded (scenes are engine content).</summary>
        public static Action<string> SceneSetup = name => { };
        /// <summary>Where the host and the stand-ins print what a player would show (URLs, service calls).</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>The player's log (Debug.Log).</summary>
        public static TextWriter Log = Console.Error;
        public static bool QuitRequested { get; internal set; }
        public static readonly List<string> GuiLabels = new List<string>();
        /// <summary>The clips played since the boot, by name: what the player would hear.</summary>
        public static readonly List<string> PlayedClips = new List<string>();
        public const float FrameTime = 1f / 30f;

        /// <summary>Turned edge-on to the cameras (an x or y turn of 90 degrees): neither seen nor hit.</summary>
        public static bool IsEdgeOn(Transform transform)
        {
            Vector3 turn = transform.eulerAngles;
            return Math.Abs(((turn.x % 180) + 180) % 180 - 90) < 1 || Math.Abs(((turn.y % 180) + 180) % 180 - 90) < 1;
        }

        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => !o.destroyed); } }

        /// <summary>Clears everything, even what DontDestroyOnLoad kept, and opens the first scene; the clock starts again, the frame count goes on.</summary>
        public static void Boot(string scene)
        {
            foreach (GameObject o in objects.ToList()) DestroyNow(o);
            objects.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear(); destroyQueue.Clear();
            touches.Clear(); keysDown.Clear(); taps.Clear(); GuiLabels.Clear(); PlayedClips.Clear();
            pendingLevel = null; bootFrame = frame; QuitRequested = false; Activity.Current = new Activity();
            Application.loadedLevelName = scene;
            SetUp(scene);
        }

        /// <summary>The scene's objects wake once all of them are set up, as when the engine loads a scene.</summary>
        static void SetUp(string scene)
        {
            settingUp = true;
            SceneSetup(scene);
            settingUp = false;
            foreach (MonoBehaviour b in awakeAfterSetup) Send(b, "Awake");
            awakeAfterSetup.Clear();
        }

        public static void Tap(GameObject target) { taps.Add(target); }
        public static void SetTouch(Touch touch) { touches.Clear(); touches.Add(touch); }
        public static void ReleaseTouch() { touches.Clear(); }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        public static void RunFrame()
        {
            foreach (GameObject target in taps)
                if (target != null && target.activeInHierarchy && target.GetComponent<Collider>() != null)
                    foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList()) Send(b, "OnMouseUpAsButton");
            taps.Clear();
            foreach (MonoBehaviour b in Live())
                if (!b.started && b.enabled) { b.started = true; Send(b, "Start"); }
            // FixedUpdate runs exactly once per frame here; Unity runs it on its own fixed step,
            // 0.02 s by default, so zero or more times a frame.
            Each("FixedUpdate");
            Each("Update");
            foreach (Invocation invocation in invokes.ToList())
            {
                if (invocation.owner == null) invocation.cancelled = true;
                if (invocation.cancelled || !invocation.owner.gameObject.activeInHierarchy || invocation.time > Time.time) continue;
                if (invocation.repeatRate < 0) invokes.Remove(invocation); else invocation.time += invocation.repeatRate;
                Send(invocation.owner, invocation.method);
            }
            invokes.RemoveAll(i => i.cancelled);
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                // A coroutine whose object is inactive is kept and resumes once the object is
                // active again; Unity instead stops a coroutine when its object is deactivated.
                if (coroutine.owner == null) coroutine.done = true;
                else if (coroutine.owner.gameObject.activeInHierarchy && coroutine.Due) coroutine.Step();
            }
            coroutines.RemoveAll(c => c.done);
            Each("LateUpdate");
            GuiLabels.Clear();
            Each("OnGUI");
            while (destroyQueue.Count > 0)
            {
                Object target = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(target);
            }
            if (pendingLevel != null) LoadPending();
            keysDown.Clear();
            frame++;
        }

        static void LoadPending()
        {
            string level = pendingLevel;
            pendingLevel = null;
            foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToList()) DestroyNow(o);
            Application.loadedLevelName = level;
            SetUp(level);
            foreach (MonoBehaviour b in Live()) Send(b, "OnLevelWasLoaded");
        }

        static List<MonoBehaviour> Live()
        {
            behaviours.RemoveAll(b => b.destroyed);
            return behaviours.Where(b => b.gameObject.activeInHierarchy).ToList();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Live())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message);
        }

        static void DestroyNow(Object target)
        {
            if (target is null || target.destroyed) return;
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyNow(c);
                go.transform.SetParent(null);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (target is Component component)
            {
                if (component is MonoBehaviour) Send(component, "OnDestroy");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else target.destroyed = true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a message by name, as the engine does, private methods too.</summary>
        internal static void Send(Component target, string message)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = target.GetType(); method == null && type != null; type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>A component that is added gets its null public lists and arrays made empty, as the serializer does.</summary>
        internal static void MakeListsEmpty(Component component)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (field.GetValue(component) == null && (field.FieldType.IsArray || (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))))
                    field.SetValue(component, field.FieldType.IsArray ? Array.CreateInstance(field.FieldType.GetElementType(), 0) : Activator.CreateInstance(field.FieldType));
        }

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly float repeatRate;
            internal float time;
            internal bool cancelled;

            internal Invocation(MonoBehaviour owner, string method, float delay, float repeatRate)
            {
                this.owner = owner; this.method = method; this.repeatRate = repeatRate; time = Time.time + delay;
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Time counts fixed 1/30 s frames since the last Boot; in Unity, time and deltaTime follow
        /// the real clock, so deltaTime varies from frame to frame.
        /// </summary>
        public static float time { get { return (Engine.frame - Engine.bootFrame) * Engine.FrameTime; } }
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static int frameCount { get { return Engine.frame; } }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 320 by 480 screen; Unity reports the real display or window size.
        /// </summary>
        public static int width { get { return 320; } }
        public static int height { get { return 480; } }
    }

    public static class Input
    {
        public static int touchCount { get { return Engine.touches.Count; } }
        public static Touch GetTouch(int index) { return index < Engine.touches.Count ? Engine.touches[index] : new Touch(); }
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// Always false here; Unity gives true when running in the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        public static void Quit() { Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Engine.Out.WriteLine("open URL " + url); }
    }

    public static class GUI
    {
        /// <summary>
        /// Only the text is kept, for Player.Show; the rectangle is ignored and nothing is drawn,
        /// whereas Unity draws the label.
        /// </summary>
        public static void Label(Rect position, string text) { Engine.GuiLabels.Add(text); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log.WriteLine(message); }
        public static void LogWarning(object message) { Engine.Log.WriteLine("Warning: " + message); }
        public static void LogException(Exception exception) { Engine.Log.WriteLine(exception); }
    }

    public static class Physics
    {
        /// <summary>Every active box, not turned edge-on, whose x/y extent (world position ± scale / 2) holds the ray's x/y.</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            // Unlike Unity, which intersects the ray with the collider's actual shape, the ray's
            // direction and length play no part here, and the BoxCollider's own size and centre
            // are not used.
            var hits = new List<RaycastHit>();
            foreach (GameObject o in Engine.SceneObjects.Where(o => o.activeInHierarchy).ToList())
            {
                if (o.GetComponent<BoxCollider>() == null || Engine.IsEdgeOn(o.transform)) continue;
                Vector3 centre = o.transform.position, size = o.transform.lossyScale;
                if (Math.Abs(ray.origin.x - centre.x) <= Math.Abs(size.x) / 2 && Math.Abs(ray.origin.y - centre.y) <= Math.Abs(size.y) / 2)
                    hits.Add(new RaycastHit { transform = o.transform, point = new Vector3(ray.origin.x, ray.origin.y, centre.z) });
            }
            return hits.ToArray();
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // Unity gives its own per-device identifier; this reads the host's /etc/machine-id,
            // falling back to the machine name.
            get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
        }
    }
}
