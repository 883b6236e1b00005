// Stand-in for UnityEngine.Animator: parameters (bool, float, trigger), the current state of its
// RuntimeAnimatorController, speed and Play. No clips: each step after Update advances the
// state's time, sends its events, runs its StateMachineBehaviours and takes transitions.
using System;
using System.Collections.Generic;
using System.Linq;
using State = UnityEngine.RuntimeAnimatorController.State;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The shared asset; parameters, state and time below belong to this Animator.</summary>
        public RuntimeAnimatorController runtimeAnimatorController;

        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<StateMachineBehaviour, StateMachineBehaviour> ownBehaviours = new Dictionary<StateMachineBehaviour, StateMachineBehaviour>();
        RuntimeAnimatorController playing;
        State current, pending;
        float time;

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) { triggers.Add(name); }

        public void ResetTrigger(string name) { triggers.Remove(name); }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }

        /// <summary>The old call: it only stopped playback recording, which is not kept here.</summary>
        public void Stop() { }

        /// <summary>Switches to the state, from its start, at the next step.</summary>
        public void Play(string stateName)
        {
            var s = runtimeAnimatorController == null ? null : runtimeAnimatorController.Find(stateName);
            if (s == null)
            {
                Debug.LogWarning("Animator.Play: state '" + stateName + "' could not be found on " + name);
                return;
            }
            pending = s;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (Entered) return Info(current);
            var d = runtimeAnimatorController == null ? null : runtimeAnimatorController.DefaultState;
            return d == null ? default : new AnimatorStateInfo(d.name, d.length, 0f);
        }

        bool Entered { get { return current != null && (object)playing == runtimeAnimatorController; } }

        AnimatorStateInfo Info(State s) { return new AnimatorStateInfo(s.name, s.length, s.length > 0 ? time / s.length : 1f); }

        // Deactivating the GameObject (or disabling the Animator) starts it again from its default state.
        void OnDisable()
        {
            current = null;
            pending = null;
        }

        internal static void StepAll()
        {
            foreach (var a in Engine.ActiveComponents<Animator>())
            {
                if (!a.destroyed && a.isActiveAndEnabled && a.runtimeAnimatorController != null) a.Step();
            }
        }

        void Step()
        {
            var c = runtimeAnimatorController;
            if (!Entered)
            {
                if (c.DefaultState == null) return;
                playing = c;
                var first = pending != null && c.states.Contains(pending) ? pending : c.DefaultState;
                pending = null;
                Enter(first);
                if (!isActiveAndEnabled) return;
            }
            var s = current;
            float from = time;
            time += Time.deltaTime * speed;
            bool ends = !s.loop && time >= s.length - Eps;
            foreach (var e in s.events)
            {
                for (int n = Crossings(e.Key, from, time, s, ends); n > 0; n--)
                {
                    Engine.SendMessage(gameObject, e.Value, null);
                    if (!isActiveAndEnabled) return;
                }
            }
            Notify(s, (b, i) => b.OnStateUpdate(this, i, 0));
            if (!isActiveAndEnabled || current != s) return;
            State next = pending;
            pending = null;
            if (next == null)
            {
                var t = c.transitions.Find(Matches);
                if (t != null)
                {
                    if (!string.IsNullOrEmpty(t.trigger)) triggers.Remove(t.trigger);
                    next = t.to;
                }
            }
            if (next == null && ends) next = c.DefaultState;
            if (next == null) return;
            Notify(s, (b, i) => b.OnStateExit(this, i, 0));
            if (isActiveAndEnabled && current == s) Enter(next);
        }

        void Enter(State s)
        {
            current = s;
            time = 0f;
            Notify(s, (b, i) => b.OnStateEnter(this, i, 0));
        }

        bool Matches(RuntimeAnimatorController.Transition t)
        {
            return (t.from == null ? t.to != current : t.from == current)
                && (string.IsNullOrEmpty(t.trigger) || triggers.Contains(t.trigger))
                && t.conditions.All(x => GetBool(x.name) == x.value);
        }

        // Times summed from steps of 0.02 s are not exact: an event at 0.3 s fires on the 15th step.
        const float Eps = 1e-4f;

        /// <summary>How many times an event at time t of the state falls in [from, to) (to included when the state ends).</summary>
        static int Crossings(float t, float from, float to, State s, bool ends)
        {
            t = t > Eps ? t - Eps : 0f;
            if (!s.loop || s.length <= 0) return t >= from && (t < to || ends) ? 1 : 0;
            int n = 0;
            for (float k = (float)Math.Ceiling((from - t) / s.length); t + k * s.length < to; k++) n++;
            return n;
        }

        /// <summary>Calls this Animator's own copies of the state's behaviours; exceptions are logged.</summary>
        void Notify(State s, Action<StateMachineBehaviour, AnimatorStateInfo> call)
        {
            foreach (var b in s.behaviours)
            {
                if (!ownBehaviours.TryGetValue(b, out var own)) own = ownBehaviours[b] = Instantiate(b);
                try { call(own, Info(s)); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
