// Stand-in for Unity's UnityEvent family: listeners called in order, persistent ones first.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<Delegate> _persistent = new List<Delegate>();
        [SerializeField] private List<Delegate> _runtime = new List<Delegate>();

        private protected void Add(Delegate call, bool persistent)
        {
            (persistent ? _persistent : _runtime).Add(call);
        }

        private protected void Remove(Delegate call)
        {
            // Only the first equal runtime entry is dropped, because List.Remove stops at one
            // match. Unity's RemoveListener removes every runtime call with the same target and
            // method, so a listener added twice here still runs once after one removal.
            _runtime.Remove(call);
        }

        private protected Delegate[] Calls()
        {
            var calls = new List<Delegate>(_persistent);
            calls.AddRange(_runtime);
            return calls.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call, false);

        /// <summary>Host API: a call wired as in the inspector.</summary>
        public void AddPersistentListener(UnityAction call) => Add(call, true);

        public void RemoveListener(UnityAction call) => Remove(call);

        public void Invoke()
        {
            foreach (Delegate call in Calls())
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call, false);

        /// <summary>Host API: a call wired as in the inspector, that takes no argument.</summary>
        public void AddPersistentListener(UnityAction call) => Add(call, true);

        public void RemoveListener(UnityAction<T0> call) => Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in Calls())
            {
                if (call is UnityAction action)
                {
                    action();
                }
                else
                {
                    ((UnityAction<T0>)call)(arg0);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call, false);

        /// <summary>Host API: a call wired as in the inspector, that takes no argument.</summary>
        public void AddPersistentListener(UnityAction call) => Add(call, true);

        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate call in Calls())
            {
                if (call is UnityAction action)
                {
                    action();
                }
                else
                {
                    ((UnityAction<T0, T1>)call)(arg0, arg1);
                }
            }
        }
    }
}
