// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool _dying;
        internal bool _destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : _name; }
            set
            {
                if (this is Component c)
                {
                    c.gameObject.name = value;
                }
                else
                {
                    _name = value;
                }
            }
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, t);
        }

        /// <summary>
        /// A child object or one of its components marks its root as kept here, whereas Unity
        /// applies DontDestroyOnLoad only to root objects and warns for any other.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.Root._dontDestroy = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Serializer.Instantiate(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Serializer.Instantiate(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Serializer.Instantiate(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Serializer.Instantiate(original, position, rotation);
        }

        /// <summary>The scene objects (not prefabs) of type T, or their components of type T, in creation order.</summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Engine._objects)
            {
                if (go._destroyed || go.IsAsset || !(includeInactive || go._live))
                {
                    continue;
                }
                if (go is T g)
                {
                    found.Add(g);
                }
                foreach (Component c in go._components)
                {
                    if (c is T t)
                    {
                        found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._destroyed;
            bool bNull = b is null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && this == null;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf;
        internal bool _live;
        internal bool _asset;
        internal bool _dontDestroy;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            _activeSelf = active;
            transform = new Transform();
            Attach(transform);
            Engine._objects.Add(this);
            Refresh();
        }

        /// <summary>Host API: a prefab asset; it and its children run no lifecycle until instantiated.</summary>
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name, false);
            go._asset = true;
            go._activeSelf = true;
            return go;
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (Parent == null || Parent.activeInHierarchy);

        internal GameObject Parent => transform._parent?.gameObject;

        internal GameObject Root => Parent == null ? this : Parent.Root;

        internal bool IsAsset => Root._asset;

        /// <summary>
        /// Only an exact name matches here, whereas Unity also reads a '/' in the name as a path
        /// down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine._objects)
            {
                if (go._live && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf != value && !_destroyed)
            {
                _activeSelf = value;
                Refresh();
            }
        }

        /// <summary>
        /// Any string is compared as it stands here, with no check that the tag is defined, which
        /// Unity makes and reports.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Any component type is added here, with no refusal of a second Transform or of a repeated
        /// DisallowMultipleComponent type, both of which Unity rejects.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            Serializer.Init(c, 0);
            Attach(c);
            c.Sync();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in _components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in transform._children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in _components.ToArray())
            {
                Engine.SendMessage(c, methodName, value);
            }
        }

        internal void Attach(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
            Engine._components.Add(c);
        }

        /// <summary>Brings this object and its children in line with whether they now live in the scene.</summary>
        internal void Refresh()
        {
            bool live = _activeSelf && !_dying && !IsAsset && (Parent == null || Parent._live);
            if (live == _live)
            {
                return;
            }
            _live = live;
            foreach (Component c in _components.ToArray())
            {
                if (_live != live)
                {
                    return;
                }
                if (!live && c is MonoBehaviour b)
                {
                    Engine.StopAll(b);
                }
                c.Sync();
            }
            foreach (Transform child in transform._children.ToArray())
            {
                if (_live != live)
                {
                    return;
                }
                child.gameObject.Refresh();
            }
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;
        internal bool _onEnabled;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        internal virtual bool IsEnabled => true;

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }

        /// <summary>Sends Awake (once), OnEnable or OnDisable as the component's state now asks.</summary>
        internal void Sync()
        {
            if (_gameObject._live && !_dying && !_awoken)
            {
                _awoken = true;
                Engine.Send(this, "Awake");
            }
            bool on = _gameObject._live && !_dying && IsEnabled;
            if (on != _onEnabled)
            {
                _onEnabled = on;
                Engine.Send(this, on ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    if (_gameObject != null)
                    {
                        Sync();
                    }
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && _gameObject._live;

        internal override bool IsEnabled => _enabled;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }
    }

    public class ScriptableObject : Object
    {
    }
}
