// Stand-in for UnityEngine.RuntimeAnimatorController: the asset that describes an Animator's
// states. There are no clips; a scene builder describes the controller in code (stand-in only):
// states with a length, events, StateMachineBehaviours and transitions on triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal sealed class State
        {
            internal string name;
            internal float length;
            internal bool loop;
            internal readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
            internal readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        }

        internal sealed class Transition
        {
            internal State from;
            internal State to;
            internal string trigger;
            internal (string name, bool value)[] conditions;
        }

        internal readonly List<State> states = new List<State>();
        internal readonly List<Transition> transitions = new List<Transition>();

        public RuntimeAnimatorController(string name) { this.name = name; }

        internal State DefaultState { get { return states.Count > 0 ? states[0] : null; } }

        internal State Find(string stateName) { return states.Find(s => s.name == stateName); }

        State Get(string stateName)
        {
            var s = Find(stateName);
            if (s == null) throw new ArgumentException("Controller '" + name + "' has no state '" + stateName + "'");
            return s;
        }

        /// <summary>Adds a state; the first state added is the default state.</summary>
        public RuntimeAnimatorController AddState(string name, float length = 1f, bool loop = false)
        {
            if (Find(name) != null) throw new ArgumentException("Controller '" + this.name + "' already has a state '" + name + "'");
            states.Add(new State { name = name, length = length, loop = loop });
            return this;
        }

        /// <summary>At that time in the state, the method name is sent to the Animator's GameObject.</summary>
        public RuntimeAnimatorController AddEvent(string stateName, float time, string methodName)
        {
            Get(stateName).events.Add(new KeyValuePair<float, string>(time, methodName));
            return this;
        }

        /// <summary>Each Animator that plays this controller gets its own copy of the behaviour.</summary>
        public RuntimeAnimatorController AddBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            Get(stateName).behaviours.Add(behaviour);
            return this;
        }

        /// <summary>
        /// from may be "Any" (which never goes to the state it is in). Fires when the trigger is
        /// set (a null or empty trigger: on the conditions alone) and every bool condition holds;
        /// the trigger is consumed. Transitions are tried in the order added.
        /// </summary>
        public RuntimeAnimatorController AddTransition(string from, string to, string trigger, params (string name, bool value)[] boolConditions)
        {
            transitions.Add(new Transition
            {
                from = from == "Any" ? null : Get(from),
                to = Get(to),
                trigger = trigger,
                conditions = boolConditions ?? new (string, bool)[0],
            });
            return this;
        }
    }
}
