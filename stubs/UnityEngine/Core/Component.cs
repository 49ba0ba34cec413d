// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (engine object model, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner?.transform; }
        }

        public override string name
        {
            get { return owner != null ? owner.name : base.name; }
            set { if (owner != null) owner.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            owner.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            owner.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            owner.SendMessage(methodName, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            owner.SendMessage(methodName, value, options);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            owner.SendMessageUpwards(methodName, value, options);
        }

        // Whether the engine sends this component its frame messages.
        internal virtual bool Runs
        {
            get { return !destroyed && owner != null && owner.activeInHierarchy; }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled)
                {
                    return;
                }
                isEnabled = value;
                if (awoken && !destroyed && gameObject.activeInHierarchy)
                {
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && base.Runs; }
        }

        internal override bool Runs
        {
            get { return isActiveAndEnabled; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Engine.Routine> routines = new List<Engine.Routine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartRoutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result = Engine.Call(this, methodName, value);
            return result is IEnumerator e ? Engine.StartRoutine(this, e, methodName) : null;
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopRoutines(this, r => r.method == methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopRoutines(this, r => r.body == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopRoutines(this, r => r.handle == routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopRoutines(this, r => true);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddTimer(this, methodName, time, -1f);
        }

        /// <summary>
        /// Here a negative rate gives a single call. The engine throws for any rate that is not
        /// zero but is at most 0.00001, negative rates included.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddTimer(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelTimers(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelTimers(this, methodName);
        }

        public bool IsInvoking()
        {
            return Engine.HasTimer(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.HasTimer(this, methodName);
        }
    }
}
