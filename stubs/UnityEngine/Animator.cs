// Stand-in for the Unity engine: Animator, its controller and states (given by the host), StateMachineBehaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class RuntimeAnimatorController : Object { }

    /// <summary>The states an Animator can enter, as the asset Unity would load holds them.</summary>
    public class AnimatorController : RuntimeAnimatorController
    {
        internal readonly AnimatorState[] states;
        public AnimatorController(params AnimatorState[] states) { this.states = states ?? new AnimatorState[0]; }
    }

    public class AnimatorState
    {
        public string name;
        public string tag = "";
        public float length;
        /// <summary>The trigger parameter entering it (from any state); it ends after its length.</summary>
        public string trigger;
        /// <summary>Or a bool: entered from idle while true, left when false, looping meanwhile.</summary>
        public string boolParameter;
        public StateMachineBehaviour[] behaviours;
        public AnimationEvent[] events;
    }

    /// <summary>Calls functionName on every MonoBehaviour of the animator's object when the state's time passes time.</summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName, stateTag;
        public float length { get; }
        public float normalizedTime { get; }

        internal AnimatorStateInfo(AnimatorState state, float time)
        {
            stateName = state?.name ?? "idle";
            stateTag = state?.tag ?? "";
            length = state?.length ?? 0f;
            normalizedTime = length > 0 ? time / length : 0f;
        }

        public bool IsName(string name) => name == stateName;
        public bool IsTag(string tag) => tag == stateTag;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>
    /// Starts in an implicit idle state; each frame (when enabled and active) a set trigger with a state enters
    /// that state, a bool state is entered from idle while its bool is true, a trigger state ends after its
    /// length and a bool state when its bool turns false. Deactivating the object resets it to idle.
    /// </summary>
    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        List<string> triggers = new List<string>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        AnimatorState current;
        float stateTime;
        AnimationEvent[] events = new AnimationEvent[0];
        int nextEvent, entries;

        public AnimatorUpdateMode updateMode { get; set; }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set { controller = value; OnEngineDeactivate(); }
        }

        AnimatorState[] States => (controller as AnimatorController)?.states ?? new AnimatorState[0];

        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public bool IsInTransition(int layerIndex) => false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(current, stateTime);

        internal void Step()
        {
            if (!enabledFlag) return;
            string trigger = triggers.Find(t => Array.Exists(States, s => s.trigger == t));
            if (trigger != null)
            {
                triggers.Remove(trigger);
                Enter(Array.Find(States, s => s.trigger == trigger));
            }
            else if (current?.boolParameter != null && !GetBool(current.boolParameter)) Enter(null);
            else if (current is null)
            {
                AnimatorState on = Array.Find(States, s => s.boolParameter != null && GetBool(s.boolParameter));
                if (on != null) Enter(on);
            }
            if (current is null) return;

            stateTime += updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            FireEvents();
            if (current is null || stateTime + Time.Tolerance < current.length) return;
            if (current.boolParameter is null) Enter(null);
            else if (current.length > 0)
            {
                stateTime -= current.length;
                nextEvent = 0;
                FireEvents();
            }
        }

        void Enter(AnimatorState state)
        {
            AnimatorState old = current;
            if (old?.behaviours != null)
                foreach (StateMachineBehaviour b in old.behaviours) Call(() => b.OnStateExit(this, new AnimatorStateInfo(old, stateTime), 0));
            current = state;
            stateTime = 0;
            nextEvent = 0;
            entries++;
            events = state?.events == null ? new AnimationEvent[0] : (AnimationEvent[])state.events.Clone();
            Array.Sort(events, (a, b) => a.time.CompareTo(b.time));
            if (state?.behaviours != null)
                foreach (StateMachineBehaviour b in state.behaviours) Call(() => b.OnStateEnter(this, new AnimatorStateInfo(state, 0), 0));
        }

        void FireEvents()
        {
            int entry = entries;
            while (entry == entries && nextEvent < events.Length && events[nextEvent].time <= stateTime + Time.Tolerance)
            {
                string function = events[nextEvent++].functionName;
                bool received = false;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && !(Engine.FindMessage(c.GetType(), function) is null))
                    {
                        received = true;
                        Engine.Send(c, function);
                    }
                if (!received) Debug.LogError("AnimationEvent '" + function + "' has no receiver on " + name);
            }
        }

        static void Call(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal override void OnEngineDeactivate()
        {
            current = null;
            stateTime = 0;
            entries++;
            triggers.Clear();
        }

        internal override void OnEngineCloned()
        {
            base.OnEngineCloned();
            triggers = new List<string>();
            bools = new Dictionary<string, bool>(bools);
        }
    }
}
