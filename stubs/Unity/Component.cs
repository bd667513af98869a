// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour: message methods found by name, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        // A field-by-field copy for Instantiate, belonging to newOwner.
        internal Component CloneFor(GameObject newOwner)
        {
            var copy = (Component)MemberwiseClone();
            copy.owner = newOwner;
            copy.destroyed = false;
            copy.ResetClone();
            return copy;
        }

        internal virtual void ResetClone()
        {
        }

        // Destroy's work at the end of the frame.
        internal void DestroyComponent()
        {
            (this as Behaviour)?.TurnOff();
            destroyed = true;
            owner.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;
        internal bool awoken;
        internal bool isOn;
        internal bool started;

        /// <summary>OnEnable/OnDisable run when this changes while the object is active in the scene.</summary>
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue != value)
                {
                    enabledValue = value;
                    Refresh();
                }
            }
        }

        internal override void ResetClone()
        {
            awoken = false;
            isOn = false;
            started = false;
        }

        // Awake the first time the object is active in the scene; OnEnable/OnDisable when "enabled and active" changes.
        internal void Refresh()
        {
            if (destroyed || owner == null || !owner.ActiveInScene)
            {
                TurnOff();
                return;
            }
            if (!awoken)
            {
                awoken = true;
                Messages.Send(this, "Awake");
            }
            bool on = enabledValue && !destroyed && owner.ActiveInScene;
            if (on != isOn)
            {
                isOn = on;
                Messages.Send(this, on ? "OnEnable" : "OnDisable");
            }
        }

        internal void TurnOff()
        {
            if (isOn)
            {
                isOn = false;
                Messages.Send(this, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                routine.Stop();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Coroutine.all.ToArray())
            {
                if (c.owner == this && c.routine == routine)
                {
                    c.Stop();
                }
            }
        }

        /// <summary>A coroutine that stops itself still finishes its current step.</summary>
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Coroutine.all.ToArray())
            {
                if (c.owner == this)
                {
                    c.Stop();
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            Simulation.AddInvoke(this, methodName, time, 0f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Simulation.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            Simulation.CancelInvoke(this, methodName);
        }
    }

    // Finds parameterless methods by name whatever their access, most derived class first, and calls them,
    // logging an exception instead of letting it out.
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (!Cache.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null && t != typeof(Behaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                Cache[(type, name)] = method;
            }
            return method;
        }

        /// <summary>Calls the method if the behaviour has one; false if it has none.</summary>
        internal static bool Send(Behaviour target, string name)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }
    }
}
