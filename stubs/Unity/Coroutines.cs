// Stand-in for Unity's UnityEngine.YieldInstruction, WaitForSeconds, WaitForEndOfFrame and Coroutine, with the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>Waits this many seconds of scaled game time, counted from the yield.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Waits until the end of the frame, after every Update and coroutine of it.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// A running routine, owned by the MonoBehaviour that started it. Yielding it waits until it ends; one that is
    /// stopped never ends, as in Unity, so whoever waits on it waits until stopped too.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        // The live coroutines, in start order.
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        private bool running;
        private bool stopped;
        private bool completed;
        private int resumeFrame;
        private float resumeTime;
        private bool endOfFrame;
        private Coroutine waitFor;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.ActiveInScene)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            all.Add(c);
            c.Resume();
            return c;
        }

        internal void Stop()
        {
            stopped = true;
            if (!running)
            {
                all.Remove(this);
            }
        }

        // Runs steps until the routine waits on something not yet over, ends, throws or is stopped.
        private void Resume()
        {
            while (true)
            {
                waitFor = null;
                endOfFrame = false;
                bool more;
                running = true;
                try
                {
                    more = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                running = false;
                if (stopped)
                {
                    all.Remove(this);
                    return;
                }
                if (!more)
                {
                    Complete();
                    return;
                }
                object yielded = routine.Current;
                waitFor = yielded as Coroutine;
                if (yielded is IEnumerator nested)
                {
                    waitFor = Start(owner, nested);
                }
                if (waitFor != null && waitFor.completed)
                {
                    continue;
                }
                endOfFrame = yielded is WaitForEndOfFrame;
                bool frameStillRunning = Simulation.inFrame && !Simulation.inEndOfFrame;
                resumeFrame = Simulation.FrameCount + (endOfFrame && frameStillRunning ? 0 : 1);
                resumeTime = yielded is WaitForSeconds wait ? Time.time + wait.seconds : float.MinValue;
                return;
            }
        }

        // A routine that ran to its end (or threw): those waiting on it go on at once.
        private void Complete()
        {
            completed = true;
            all.Remove(this);
            foreach (Coroutine waiter in all.ToArray())
            {
                if (waiter.waitFor == this && !waiter.running && waiter.CanRun)
                {
                    waiter.Resume();
                }
            }
        }

        private bool CanRun
        {
            get { return !stopped && !owner.destroyed && owner.gameObject.ActiveInScene; }
        }

        private bool Due(bool endPhase)
        {
            if (endPhase || endOfFrame)
            {
                return endPhase && endOfFrame && Simulation.FrameCount >= resumeFrame;
            }
            if (waitFor != null)
            {
                return waitFor.completed;
            }
            return Simulation.FrameCount >= resumeFrame && Time.time + 1e-4f >= resumeTime;
        }

        // Resumes the coroutines that are due: in the frame's coroutine phase, or (endPhase) at its end. Those of
        // destroyed behaviours end; those of inactive objects wait.
        internal static void RunDue(bool endPhase)
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.owner.destroyed)
                {
                    all.Remove(c);
                }
                else if (all.Contains(c) && !c.running && c.CanRun && c.Due(endPhase))
                {
                    c.Resume();
                }
            }
        }
    }
}
