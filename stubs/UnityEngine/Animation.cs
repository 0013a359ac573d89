// Stand-in for Unity's Animator: parameters, and triggers (or, on enable, the default state) that enter host-defined
// states whose behaviours and clip events run on the animator's own update.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        [Serializable]
        private class State
        {
            public string name;
            public StateMachineBehaviour[] behaviours;
            public string[] events;
        }

        [SerializeField] private List<State> _states = new List<State>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly List<string> _triggers = new List<string>();
        [SerializeField] private string _defaultState;

        /// <summary>Host API: a state entered by the trigger of the same name; on entry its behaviours' OnStateEnter
        /// run, then each clip event is sent as a message to this object, in order.</summary>
        public void AddState(string stateName, StateMachineBehaviour[] behaviours, params string[] events)
        {
            _states.Add(new State { name = stateName, behaviours = behaviours ?? new StateMachineBehaviour[0], events = events });
        }

        /// <summary>Host API: the state entered, as by its trigger, each time the animator is enabled.</summary>
        public void SetDefaultState(string stateName)
        {
            _defaultState = stateName;
        }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return _floats.TryGetValue(name, out float value) ? value : 0f;
        }

        public void SetTrigger(string name)
        {
            if (!_triggers.Contains(name))
            {
                _triggers.Add(name);
            }
        }

        public void ResetTrigger(string name)
        {
            _triggers.Remove(name);
        }

        internal void Tick()
        {
            if (!_onEnabled || _triggers.Count == 0)
            {
                return;
            }
            string[] triggers = _triggers.ToArray();
            _triggers.Clear();
            foreach (string trigger in triggers)
            {
                State state = _states.Find(s => s.name == trigger);
                if (state == null)
                {
                    continue;
                }
                foreach (StateMachineBehaviour behaviour in state.behaviours)
                {
                    try
                    {
                        behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
                foreach (string message in state.events)
                {
                    gameObject.SendMessage(message);
                }
            }
        }

        private void OnEnable()
        {
            if (!string.IsNullOrEmpty(_defaultState))
            {
                SetTrigger(_defaultState);
            }
        }

        private void OnDisable()
        {
            _triggers.Clear();
        }
    }
}
