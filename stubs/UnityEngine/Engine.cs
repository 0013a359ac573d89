// Stand-in for Unity's player loop: the host steps frames; lifecycle messages, coroutines, Invoke and destroys run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Host API: runs frames and resets the world.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<Component> _components = new List<Component>();
        internal static double _now;
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, double due, int frame)> _invokes = new List<(MonoBehaviour, string, double, int)>();
        private static readonly List<Object> _endOfFrame = new List<Object>();
        private static readonly List<(Object obj, double due)> _timed = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string), (MethodInfo method, Type parameter)[]> _methods = new Dictionary<(Type, string), (MethodInfo, Type)[]>();
        private static bool _inFrame;

        /// <summary>Raised by Reset, after the world is cleared, for other stand-ins to clear their statics.</summary>
        public static event Action WorldReset;

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            _inFrame = true;
            _now += deltaTime;
            Time.deltaTime = deltaTime;
            Time.frameCount++;
            RunStarts();
            ForEach<MonoBehaviour>(b =>
            {
                if (b._started && b._onEnabled)
                {
                    Send(b, "Update");
                }
            });
            RunCoroutines(false);
            RunInvokes();
            ForEach<AI.NavMeshAgent>(a => a.Move(deltaTime));
            ForEach<Animator>(a => a.Tick());
            ForEach<MonoBehaviour>(b =>
            {
                if (b._started && b._onEnabled)
                {
                    Send(b, "LateUpdate");
                }
            });
            RunCoroutines(true);
            SceneManager.Tick();
            foreach (var timed in _timed.ToArray())
            {
                if (_now >= timed.due && _timed.Remove(timed))
                {
                    _endOfFrame.Add(timed.obj);
                }
            }
            while (_endOfFrame.Count > 0)
            {
                Object obj = _endOfFrame[0];
                _endOfFrame.RemoveAt(0);
                DestroyNow(obj);
            }
            Input.EndFrame();
            _inFrame = false;
        }

        /// <summary>Destroys every object (scene, kept and prefabs), clears time, input and queued work, and has PlayerPrefs read afresh.</summary>
        public static void Reset()
        {
            _inFrame = false;
            foreach (GameObject go in _objects.ToArray())
            {
                if (go.Parent == null)
                {
                    DestroyNow(go);
                }
            }
            _objects.Clear();
            _components.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _endOfFrame.Clear();
            _timed.Clear();
            _now = 0;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Input.Reset();
            PlayerPrefs.Reset();
            Resources._cache.Clear();
            SceneManager.Reset();
            Application.isQuitRequested = false;
            WorldReset?.Invoke();
        }

        private static void ForEach<T>(Action<T> action) where T : Component
        {
            foreach (Component c in _components.ToArray())
            {
                if (c is T t && !c._dying)
                {
                    action(t);
                }
            }
        }

        private static void RunStarts()
        {
            bool started = true;
            while (started)
            {
                started = false;
                foreach (Component c in _components.ToArray())
                {
                    if (c is MonoBehaviour b && !b._started && b._onEnabled && !b._dying)
                    {
                        b._started = true;
                        started = true;
                        if (Send(b, "Start") is IEnumerator routine)
                        {
                            b.StartCoroutine(routine);
                        }
                    }
                }
            }
        }

        private static (MethodInfo method, Type parameter)[] Methods(Type type, string name)
        {
            if (!_methods.TryGetValue((type, name), out var found))
            {
                var list = new List<(MethodInfo, Type)>();
                for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        ParameterInfo[] parameters = m.GetParameters();
                        if (m.Name == name && parameters.Length <= 1 && !m.IsGenericMethodDefinition)
                        {
                            list.Add((m, parameters.Length == 0 ? null : parameters[0].ParameterType));
                        }
                    }
                }
                _methods[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        /// <summary>Calls the component's parameterless method of that name, if any; returns its result.</summary>
        internal static object Send(Component c, string name)
        {
            foreach (var (method, parameter) in Methods(c.GetType(), name))
            {
                if (parameter == null)
                {
                    return Call(method, c, null);
                }
            }
            return null;
        }

        internal static void SendMessage(Component c, string name, object value)
        {
            MethodInfo none = null;
            MethodInfo one = null;
            foreach (var (method, parameter) in Methods(c.GetType(), name))
            {
                if (parameter == null)
                {
                    none ??= method;
                }
                else if (one == null && (value == null ? !parameter.IsValueType : parameter.IsInstanceOfType(value)))
                {
                    one = method;
                }
            }
            if (one != null && (value != null || none == null))
            {
                Call(one, c, new[] { value });
            }
            else if (none != null)
            {
                Call(none, c, null);
            }
        }

        private static object Call(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject._live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            while (!co._done)
            {
                IEnumerator top = co._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    co._done = true;
                    return;
                }
                if (!moved)
                {
                    co._stack.Pop();
                    co._done = co._stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co._stack.Push(nested);
                    continue;
                }
                co._wait = top.Current;
                co._frame = Time.frameCount;
                if (co._wait is WaitForSeconds seconds)
                {
                    co._due = _now + seconds._seconds;
                }
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co._done || co._wait is WaitForEndOfFrame)
            {
                return !co._done && endOfFrame;
            }
            if (endOfFrame || co._frame >= Time.frameCount)
            {
                return false;
            }
            switch (co._wait)
            {
                case WaitForSeconds _:
                    return _now >= co._due;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine other:
                    return other._done;
                default:
                    return true;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (Ready(co, endOfFrame))
                {
                    Advance(co);
                }
            }
            _coroutines.RemoveAll(co => co._done);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in _coroutines)
            {
                if (ReferenceEquals(co._owner, owner))
                {
                    co._done = true;
                }
            }
        }

        /// <summary>Stops the behaviour's coroutines and pending Invokes.</summary>
        internal static void StopAll(MonoBehaviour owner)
        {
            StopCoroutines(owner);
            CancelInvoke(owner, null);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            _invokes.Add((owner, method, _now + time, Time.frameCount));
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        private static void RunInvokes()
        {
            foreach (var invoke in _invokes.ToArray())
            {
                if (invoke.frame < Time.frameCount && _now >= invoke.due && _invokes.Remove(invoke))
                {
                    Send(invoke.owner, invoke.method);
                }
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj._dying)
            {
                return;
            }
            if (t > 0f)
            {
                _timed.Add((obj, _now + t));
            }
            else if (_inFrame)
            {
                _endOfFrame.Add(obj);
            }
            else
            {
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    if (!go._dying)
                    {
                        go._dying = true;
                        go.Refresh();
                        go.Parent?.transform._children.Remove(go.transform);
                        Finish(go);
                    }
                    break;
                // Destroying a Transform does nothing here. Unity also refuses it, but logs an
                // error.
                case Transform _:
                    break;
                case Component c:
                    if (!c._dying)
                    {
                        c._dying = true;
                        c.Sync();
                        if (c._awoken)
                        {
                            Send(c, "OnDestroy");
                        }
                        c.gameObject._components.Remove(c);
                        Forget(c);
                    }
                    break;
                default:
                    obj._dying = obj._destroyed = true;
                    break;
            }
        }

        private static void Finish(GameObject go)
        {
            go._dying = true;
            foreach (Component c in go._components.ToArray())
            {
                if (c._awoken)
                {
                    Send(c, "OnDestroy");
                }
                c._dying = true;
                Forget(c);
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                Finish(child.gameObject);
            }
            go._destroyed = true;
            _objects.Remove(go);
        }

        private static void Forget(Component c)
        {
            if (c is MonoBehaviour b)
            {
                StopAll(b);
            }
            c._destroyed = true;
            _components.Remove(c);
        }
    }

    /// <summary>
    /// Unlike Unity, there is no timeScale or unscaled clock: time, WaitForSeconds and Invoke
    /// follow only the deltas passed to Step.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float time => (float)Engine._now;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _wait;
        internal double _due;
        internal int _frame;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
