// Stand-in for the Unity engine, which is not rebuilt here: Unity's own names for the members the
// scripts call, and Engine, the frame loop that the example and the tests drive in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object _a, Object _b)
        {
            bool aNull = (object)_a == null || _a.destroyed, bNull = (object)_b == null || _b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(_a, _b);
        }
        public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }
        public override bool Equals(object _other) { return ReferenceEquals(this, _other) || (_other == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        /// <summary>
        /// Destruction is immediate here, with OnDisable and OnDestroy sent at once; Unity waits
        /// until after the current Update loop, so there the object stays usable for the rest of
        /// the frame.
        /// </summary>
        public static void Destroy(Object _object) { Engine.Destroy(_object); }
        public static void Destroy(Object _object, float _delay) { Engine.Later(_delay, () => Engine.Destroy(_object)); }
        public static void DestroyImmediate(Object _object) { Engine.Destroy(_object); }
        public static T Instantiate<T>(T _original) where T : Object { return Instantiate(_original, null); }
        public static T Instantiate<T>(T _original, Transform _parent) where T : Object
        {
            var source = _original as GameObject ?? ((Component)(object)_original).gameObject;
            var map = new Dictionary<object, object>();
            var copy = Engine.Clone(source, map);
            copy.name = source.name + "(Clone)";
            if (_parent != null) copy.transform.SetParent(_parent, false);
            foreach (var pair in map) Engine.Remap(pair.Key, pair.Value, map);
            Engine.ActiveChanged(copy, false);
            return (T)map[_original];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        public int layer;
        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy { get { return activeFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        internal GameObject(string _name, bool _empty) { name = _name; Engine.objects.Add(this); }
        public GameObject() : this("New Game Object") { }
        public GameObject(string _name, params Type[] _components) : this(_name, true)
        {
            Attach(_components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (var type in _components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        internal Component Attach(Component _component)
        {
            _component.gameObject = this;
            components.Add(_component);
            if (_component is Transform t) transform = t;
            if (_component is Behaviour b) Engine.behaviours.Add(b);
            return _component;
        }

        public void SetActive(bool _value)
        {
            if (activeFlag == _value) return;
            var was = activeInHierarchy;
            activeFlag = _value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type _type)
        {
            var component = Attach((Component)Activator.CreateInstance(_type));
            if (!Application.isPlaying) Engine.Send(component, "Reset");
            if (activeInHierarchy) Engine.Wake(component);
            return component;
        }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool _includeInactive = false)
        {
            var found = new List<T>();
            Engine.Walk(this, g => { if (_includeInactive || g.activeInHierarchy) found.AddRange(g.components.OfType<T>()); });
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool _includeInactive = false) { return gameObject.GetComponentsInChildren<T>(_includeInactive); }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true, awoken;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return enabledFlag && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator _routine) { return Begin(_routine, null); }
        public Coroutine StartCoroutine(string _methodName)
        {
            var method = GetType().GetMethod(_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return Begin((IEnumerator)method.Invoke(this, null), _methodName);
        }
        Coroutine Begin(IEnumerator _routine, string _methodName)
        {
            var routine = new Coroutine(_routine, _methodName);
            routines.Add(routine);
            if (!routine.MoveNext()) routines.Remove(routine);
            return routine;
        }
        public void StopCoroutine(string _methodName) { foreach (var r in routines.Where(r => r.methodName == _methodName).ToArray()) StopCoroutine(r); }
        public void StopCoroutine(Coroutine _routine)
        {
            if (_routine == null) return;
            _routine.done = true;
            routines.Remove(_routine);
        }
        public void StopAllCoroutines() { foreach (var r in routines.ToArray()) StopCoroutine(r); }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float _seconds) { seconds = _seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string methodName;
        internal bool done;
        float wakeTime;
        Coroutine waitFor;

        internal Coroutine(IEnumerator _routine, string _methodName) { stack.Push(_routine); methodName = _methodName; }

        /// <summary>
        /// Runs the routine up to its next yield that waits; false once it has ended.
        /// </summary>
        internal bool MoveNext()
        {
            while (!done && stack.Count > 0)
            {
                if (Time.time < wakeTime || (waitFor != null && !waitFor.done)) return true;
                waitFor = null;
                var top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is WaitForSeconds wait) wakeTime = Time.time + wait.seconds;
                else if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                else if (top.Current is Coroutine other) { waitFor = other; continue; }
                return true;
            }
            done = true;
            return false;
        }
    }

    /// <summary>
    /// The engine's part, the stand-in's own: frames, messages, activation, copies and destruction.
    /// </summary>
    public static class Engine
    {
        public static bool IsPlaying = true;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// One frame: Start for new behaviours, Update, then coroutines and timed destruction.
        /// </summary>
        public static void Step(float _deltaTime)
        {
            Time.deltaTime = _deltaTime;
            Time.time += _deltaTime;
            var monos = behaviours.OfType<MonoBehaviour>().ToArray();
            foreach (var m in monos.Where(m => m.isActiveAndEnabled && !m.started))
            {
                m.started = true;
                // A Start that returns IEnumerator is only called here, and its body never runs
                // because nothing steps the iterator; Unity runs such a Start as a coroutine.
                Send(m, "Start");
            }
            // Only Start and Update are sent each frame; Unity also sends LateUpdate after Update
            // and FixedUpdate on fixed steps, and neither ever runs here.
            foreach (var m in monos.Where(m => m.isActiveAndEnabled)) Send(m, "Update");
            foreach (var m in monos.Where(m => !m.destroyed))
            {
                foreach (var r in m.routines.ToArray().Where(r => !r.done && !r.MoveNext())) m.routines.Remove(r);
            }
            foreach (var timer in timers.Where(t => t.Key <= Time.time).ToArray())
            {
                timers.Remove(timer);
                timer.Value();
            }
        }

        public static void Run(float _seconds, float _deltaTime = 0.05f)
        {
            for (int i = (int)Math.Ceiling(_seconds / _deltaTime - 0.001f); i > 0; i--) Step(_deltaTime);
        }

        /// <summary>
        /// Destroys every object, as when a scene is unloaded.
        /// </summary>
        public static void Clear()
        {
            foreach (var root in objects.Where(g => g.transform.parent == null).ToArray()) Destroy(root);
            timers.Clear();
        }

        internal static void Later(float _delay, Action _action) { timers.Add(new KeyValuePair<float, Action>(Time.time + _delay, _action)); }

        internal static void Send(Component _target, string _message)
        {
            var key = (_target.GetType(), _message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = key.Item1; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(_message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            if (method != null && !_target.destroyed) method.Invoke(_target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public static void SendMessage(GameObject _target, string _message)
        {
            // A component that lacks the method is skipped silently; Unity's
            // GameObject.SendMessage, with its default options, logs an error when no component
            // receives the message.
            foreach (var m in _target.GetComponents<MonoBehaviour>()) Send(m, _message);
        }

        internal static void Walk(GameObject _root, Action<GameObject> _visit)
        {
            _visit(_root);
            foreach (var child in _root.transform.children.ToArray()) Walk(child.gameObject, _visit);
        }

        internal static void Wake(Component _component)
        {
            if (!(_component is Behaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabledFlag) Send(b, "OnEnable");
        }

        /// <summary>
        /// Calls Awake/OnEnable or OnDisable below an object whose place in an active hierarchy
        /// changed, as Unity does on activation and reparenting.
        /// </summary>
        internal static void ActiveChanged(GameObject _root, bool _was)
        {
            if (_root.activeInHierarchy != _was) Propagate(_root, !_was);
        }

        /// <summary>
        /// Children that are inactive themselves stay as they were, so they are left out.
        /// </summary>
        static void Propagate(GameObject _object, bool _now)
        {
            foreach (var b in _object.components.OfType<Behaviour>().ToArray())
            {
                if (_now) Wake(b);
                else if (b.awoken && b.enabledFlag) Send(b, "OnDisable");
                if (!_now && b is MonoBehaviour m) m.StopAllCoroutines();
            }
            foreach (var child in _object.transform.children.ToArray().Where(c => c.gameObject.activeFlag)) Propagate(child.gameObject, _now);
        }

        internal static void Destroy(Object _object)
        {
            if (_object == null) return;
            if (_object is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) Destroy(child.gameObject);
                g.transform.parent?.children.Remove(g.transform);
                foreach (var c in g.components.ToArray()) Destroy(c);
                objects.Remove(g);
            }
            else if (_object is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.awoken && b.enabledFlag && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    if (b.awoken) Send(b, "OnDestroy");
                    behaviours.Remove(b);
                    (b as MonoBehaviour)?.StopAllCoroutines();
                }
                c.gameObject.components.Remove(c);
            }
            _object.destroyed = true;
        }

        internal static GameObject Clone(GameObject _source, Dictionary<object, object> _map)
        {
            var copy = new GameObject(_source.name, true) { layer = _source.layer, activeFlag = _source.activeFlag };
            _map[_source] = copy;
            foreach (var c in _source.components)
            {
                var clone = (Component)Activator.CreateInstance(c.GetType());
                if (c is Transform t)
                {
                    var ct = (Transform)clone;
                    ct.localPosition = t.localPosition;
                    ct.localRotation = t.localRotation;
                    ct.localScale = t.localScale;
                }
                if (c is Behaviour b) ((Behaviour)clone).enabledFlag = b.enabledFlag;
                for (var type = c.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(Transform); type = type.BaseType)
                {
                    bool engineType = type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool serialized = engineType || f.IsPublic || f.IsDefined(typeof(SerializeField));
                        // Fields are copied by reference, so a public list, array or class
                        // instance ends up shared by the original and the copy, and a public
                        // Dictionary is copied too. Unity's Instantiate gives the copy its own
                        // serialized collections and leaves fields of types it does not serialize,
                        // such as Dictionary, at their constructed values.
                        if (serialized && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(clone, f.GetValue(c));
                    }
                }
                copy.Attach(clone);
                _map[c] = clone;
            }
            foreach (var child in _source.transform.children) Clone(child.gameObject, _map).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>
        /// Points a copy's references into the copied hierarchy, as Unity does for a prefab's own
        /// objects.
        /// </summary>
        internal static void Remap(object _source, object _copy, Dictionary<object, object> _map)
        {
            if (!(_copy is MonoBehaviour)) return;
            // Only fields of MonoBehaviours and arrays of Object are pointed into the copy; a List
            // of Objects, or a reference inside a nested class, keeps pointing at the original
            // here, whereas Unity remaps those as well.
            for (var type = _copy.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(_copy);
                    if (value != null && _map.TryGetValue(value, out var mapped)) f.SetValue(_copy, mapped);
                    else if (value is Object[] array && array.Any(o => o != null && _map.ContainsKey(o)))
                    {
                        var copied = (Object[])array.Clone();
                        for (int i = 0; i < copied.Length; i++) if (copied[i] != null && _map.TryGetValue(copied[i], out mapped)) copied[i] = (Object)mapped;
                        f.SetValue(_copy, copied);
                    }
                }
            }
        }
    }
}
