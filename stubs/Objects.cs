// Stand-in for the game engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_name = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static Object Instantiate(Object original)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            foreach (var pair in map.ToList())
                if (pair.Value is MonoBehaviour behaviour && behaviour.gameObject.activeInHierarchy)
                    Engine.Send(behaviour, "Awake");
            return map[original];
        }

        /// <summary>
        /// The rotation argument is ignored here and the clone keeps the rotation copied from the
        /// original, unlike Unity, which gives the clone the rotation passed in.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Instantiate(original);
            (clone is Component c ? c.gameObject : (GameObject)clone).transform.position = position;
            return clone;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name);
            clone.m_active = source.m_active;
            Transform from = source.transform, to = clone.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localEulerAngles = from.localEulerAngles;
            if (parent != null) to.SetParent(parent);
            map[source] = clone;
            map[from] = to;
            foreach (Component component in source.components)
            {
                if (component is Transform) continue;
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.Attach(copy);
                map[component] = copy;
            }
            foreach (Transform child in from.children)
                CloneTree(child.gameObject, to, map);
            return clone;
        }

        // Scripts keep their public fields (as the engine serializes them); the engine's own components keep all.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
            // Private fields marked with SerializeField are not copied for scripts in this stub,
            // unlike Unity, which serializes them along with public fields.
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engineType || field.IsPublic)
                        field.SetValue(to, Remap(field.GetValue(from), map));
            if (to is Renderer renderer) renderer.ownsMaterial = false;
            Engine.MakeListsEmpty(to);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        public static void Destroy(Object target) { Engine.destroyQueue.Add(target); }

        public static void DontDestroyOnLoad(Object target)
        {
            (target is Component c ? c.gameObject : (GameObject)target).keptOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_active = true, inScene, keptOnLoad;
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = new Transform();
            Attach(transform);
            if (inScene) Engine.objects.Add(this);
        }

        public bool active { get { return activeInHierarchy; } set { m_active = value; } }
        public bool activeInHierarchy
        {
            get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (inScene && component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(TextMesh).IsAssignableFrom(type) && renderer == null) AddComponent(typeof(Renderer));
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            Engine.MakeListsEmpty(component);
            if (inScene && component is MonoBehaviour behaviour)
            {
                if (Engine.settingUp) Engine.awakeAfterSetup.Add(behaviour);
                else Engine.Send(behaviour, "Awake");
            }
            return component;
        }

        public T GetComponent<T>() where T : class { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform node, List<T> found) where T : class
        {
            if (!node.gameObject.activeInHierarchy) return;
            found.AddRange(node.gameObject.components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in node.children) Collect(child, found);
        }

        public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && !o.destroyed && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Camera camera { get { return gameObject.camera; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation(this, methodName, time, -1)); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation(this, methodName, time, repeatRate));
        }

        public void CancelInvoke(string methodName)
        {
            foreach (var invocation in Engine.invokes.Where(i => i.owner == this && i.method == methodName)) invocation.cancelled = true;
            Engine.invokes.RemoveAll(i => i.cancelled);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutine.Step();
            if (!coroutine.done) Engine.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        double resumeAt;
        int resumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal bool Due { get { return Time.frameCount >= resumeFrame && Time.time >= resumeAt; } }

        /// <summary>
        /// Only WaitForSeconds delays the resume time; any other yielded value, a nested Coroutine
        /// included, resumes on the next frame, unlike Unity, which waits for a yielded Coroutine
        /// to finish.
        /// </summary>
        internal void Step()
        {
            done = !routine.MoveNext();
            resumeFrame = Time.frameCount + 1;
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_parent;
        public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;

        /// <summary>
        /// World position is the parent's position plus the local offset, ignoring the parent's
        /// rotation and scale, unlike Unity, which applies both.
        /// </summary>
        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        /// <summary>
        /// Angles of parent and child are simply added per axis here, unlike Unity, which composes
        /// the rotations as quaternions.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return m_parent == null ? localEulerAngles : m_parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = m_parent == null ? value : value - m_parent.eulerAngles; }
        }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
        }

        public Transform parent
        {
            get { return m_parent; }
            // Only the world position is kept across the reparenting, unlike Unity, which keeps
            // world rotation and scale as well.
            set { Vector3 world = position; SetParent(value); position = world; }
        }

        internal void SetParent(Transform value)
        {
            if (m_parent != null) m_parent.children.Remove(this);
            m_parent = value;
            if (value != null) value.children.Add(this);
        }

        /// <summary>
        /// Only direct children are matched by exact name here, unlike Unity, which also follows a
        /// path such as "a/b" down the hierarchy.
        /// </summary>
        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
        /// <summary>
        /// The move is applied in world space, unlike Unity, whose Translate defaults to the
        /// object's local axes.
        /// </summary>
        public void Translate(Vector3 translation) { position += translation; }
    }
}
