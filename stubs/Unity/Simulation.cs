// Stand-in for Unity's player loop: the host's own calls to run frames, start afresh and hold prefabs outside the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Simulation
    {
        public const float FrameTime = 1f / 60f;

        private const double Epsilon = 1e-4;

        private sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
            public float Rate;
        }

        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();

        internal static bool inFrame;
        internal static bool inEndOfFrame;

        /// <summary>Frames run since the last Reset; during a frame, that frame's number.</summary>
        public static int FrameCount { get; private set; }

        /// <summary>An empty scene at time 0: everything is destroyed and all pending work dropped; Input, Random, PlayerPrefs, the
        /// connection and the quit request start afresh too.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            GameObject.all.Clear();
            Coroutine.all.Clear();
            invokes.Clear();
            destroys.Clear();
            inFrame = false;
            inEndOfFrame = false;
            FrameCount = 0;
            Time.Reset();
            Input.Reset();
            Random.Reset();
            Application.Reset();
            PlayerPrefs.Reload();
        }

        /// <summary>
        /// Each frame: Start of behaviours not yet started, FixedUpdate in 0.02 s steps, Update, due coroutines and
        /// invokes, end-of-frame coroutines, the end of one-frame input, then due destroys.
        /// </summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                RunFrame();
            }
        }

        public static void Run(float seconds)
        {
            Step((int)Math.Round(seconds / FrameTime));
        }

        /// <summary>A GameObject outside the scene, as a prefab asset: no search or Update sees it, and components added to it
        /// (or to its children) run no Awake or OnEnable. Instantiate makes active scene copies of it.</summary>
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        private static void RunFrame()
        {
            FrameCount++;
            inFrame = true;
            Time.gameTime += FrameTime * Time.timeScale;
            Time.realTime += FrameTime;

            for (List<Behaviour> fresh = Behaviours(b => !b.started); fresh.Count > 0; fresh = Behaviours(b => !b.started))
            {
                foreach (Behaviour b in fresh)
                {
                    if (b.isOn && !b.started)
                    {
                        b.started = true;
                        Messages.Send(b, "Start");
                    }
                }
            }

            while (Time.fixedTime + Time.fixedDeltaTime <= Time.gameTime + Epsilon)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Call("FixedUpdate");
                Time.inFixedStep = false;
            }

            Call("Update");
            Coroutine.RunDue(false);
            RunInvokes();

            inEndOfFrame = true;
            Coroutine.RunDue(true);
            inEndOfFrame = false;

            Input.NextFrame();
            RunDestroys();
            inFrame = false;
        }

        // The enabled behaviours of active scene objects that match, in creation order.
        private static List<Behaviour> Behaviours(Predicate<Behaviour> match)
        {
            var found = new List<Behaviour>();
            foreach (GameObject go in GameObject.all.ToArray())
            {
                foreach (Component c in go.components)
                {
                    if (c is Behaviour b && b.isOn && match(b))
                    {
                        found.Add(b);
                    }
                }
            }
            return found;
        }

        private static void Call(string message)
        {
            foreach (Behaviour b in Behaviours(b => b.started))
            {
                if (b.isOn)
                {
                    Messages.Send(b, message);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            invokes.Add(new Invocation { Owner = owner, Method = method, Due = Time.gameTime + delay, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.Owner == owner && i.Method == method);
        }

        private static void RunInvokes()
        {
            foreach (Invocation invocation in invokes.ToArray())
            {
                if (invocation.Owner.destroyed)
                {
                    invokes.Remove(invocation);
                }
                else if (invokes.Contains(invocation) && Time.gameTime + Epsilon >= invocation.Due)
                {
                    if (invocation.Rate > 0f)
                    {
                        invocation.Due += invocation.Rate;
                    }
                    else
                    {
                        invokes.Remove(invocation);
                    }
                    if (!Messages.Send(invocation.Owner, invocation.Method))
                    {
                        Debug.LogError("Trying to Invoke method: " + invocation.Owner.GetType().Name + "." + invocation.Method + " couldn't be called.");
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.gameTime + delay));
        }

        private static void RunDestroys()
        {
            Predicate<KeyValuePair<Object, double>> due = entry => Time.gameTime + Epsilon >= entry.Value;
            List<KeyValuePair<Object, double>> now = destroys.FindAll(due);
            destroys.RemoveAll(due);
            foreach (KeyValuePair<Object, double> entry in now)
            {
                DestroyNow(entry.Key);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed || obj is Transform)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Component c)
            {
                c.DestroyComponent();
            }
            else
            {
                obj.destroyed = true;
            }
        }
    }
}
