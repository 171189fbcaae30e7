// Stand-in for the Unity engine: MonoBehaviour, coroutines and their yield instructions, and Time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the routine at once up to its first yield; it belongs to this script.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine is null) throw new NullReferenceException("routine is null");
            if (!go.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            Coroutine.all.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (ReferenceEquals(co.routine, routine)) co.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray()) co.Stop();
        }

        internal override void OnEngineDeactivate() => StopAllCoroutines();

        internal override void OnEngineCloned()
        {
            base.OnEngineCloned();
            started = false;
            coroutines = new List<Coroutine>();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        /// <summary>Waits that many seconds of scaled time (frozen while Time.timeScale is 0).</summary>
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Yielded, it holds the coroutine while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    /// <summary>A running coroutine; yielding it waits until it finishes.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done, stopped;
        object waitingOn;
        float resumeTime;
        int yieldFrame;
        bool yieldedAfterEndOfFrame;
        readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal void Stop()
        {
            if (done) return;
            done = stopped = true;
            owner.coroutines.Remove(this);
        }

        void Finish()
        {
            done = true;
            owner.coroutines.Remove(this);
            foreach (Coroutine w in waiters.ToArray())
                if (!w.done && ReferenceEquals(w.waitingOn, this)) w.Advance();
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        internal void Advance()
        {
            while (!done)
            {
                waitingOn = null;
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more) { Finish(); return; }

                object y = routine.Current;
                yieldFrame = Time.frameCount;
                yieldedAfterEndOfFrame = EngineHost.endOfFrameReached;
                if (y is CustomYieldInstruction custom)
                {
                    if (!custom.keepWaiting) continue;
                }
                else if (y is IEnumerator nested)
                {
                    y = owner.StartCoroutine(nested);
                }
                if (y is Coroutine inner)
                {
                    if (inner.done && !inner.stopped) continue;
                    inner.waiters.Add(this);
                }
                else if (y is AsyncOperation op && op.isDone) continue;
                else if (y is WaitForSeconds wait) resumeTime = Time.time + wait.seconds;
                waitingOn = y;
                return;
            }
        }

        /// <summary>Whether the coroutine phase of this frame resumes it.</summary>
        bool ReadyInFrame()
        {
            if (done || Time.frameCount <= yieldFrame) return false;
            switch (waitingOn)
            {
                case Coroutine _: return false;
                case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return Time.time >= resumeTime - Time.Tolerance;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                default: return true;
            }
        }

        internal static void RunFramePhase()
        {
            foreach (Coroutine co in all.ToArray()) if (co.ReadyInFrame()) co.Advance();
        }

        internal static void RunEndOfFramePhase()
        {
            foreach (Coroutine co in all.ToArray())
                if (!co.done && co.waitingOn is WaitForEndOfFrame && (co.yieldFrame < Time.frameCount || !co.yieldedAfterEndOfFrame))
                    co.Advance();
            all.RemoveAll(co => co.done);
        }
    }

    /// <summary>Simulated time: each frame advances by EngineHost.FrameStep (no real waiting).</summary>
    public static class Time
    {
        static float scale = 1f;
        static double scaledTotal, unscaledTotal;
        /// <summary>Slack for comparing accumulated float times, so 5 steps of 0.02 s count as 0.1 s.</summary>
        internal const float Tolerance = 1e-4f;

        public static float time => (float)scaledTotal;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// In this stub this is the sum of the simulated unscaled steps, not wall-clock time as in
        /// Unity, so it stays fixed between calls to Time.Advance.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledTotal;
        public static int frameCount { get; private set; }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * scale;
            scaledTotal += (double)step * scale;
            unscaledTotal += step;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = 0;
            scaledTotal = unscaledTotal = 0;
            frameCount = 0;
            scale = 1f;
        }
    }
}
