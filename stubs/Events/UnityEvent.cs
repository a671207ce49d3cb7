// Stand-in for UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent, UnityEvent<T0>; Unity engine, not available on .NET).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase : ICloneOnInstantiate
    {
        sealed class PersistentCall
        {
            public Object target;
            public Action<Object, object> call;
        }

        List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        List<Delegate> m_RuntimeCalls = new List<Delegate>();

        public void RemoveAllListeners()
        {
            m_RuntimeCalls.Clear();
        }

        private protected void AddPersistent(Object target, Action<Object, object> call)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, call = call });
        }

        private protected void AddCall(Delegate call)
        {
            m_RuntimeCalls.Add(call);
        }

        private protected void RemoveCall(Delegate call)
        {
            m_RuntimeCalls.RemoveAll(d => d.Equals(call));
        }

        private protected abstract void InvokeRuntime(Delegate call, object arg);

        private protected void InvokeAll(object arg)
        {
            List<PersistentCall> persistent = new List<PersistentCall>(m_PersistentCalls);
            List<Delegate> runtime = new List<Delegate>(m_RuntimeCalls);
            foreach (PersistentCall p in persistent)
            {
                if (p.target == null)
                    continue;
                try
                {
                    p.call(p.target, arg);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            foreach (Delegate d in runtime)
            {
                Object owner = d.Target as Object;
                if (!ReferenceEquals(owner, null) && owner == null)
                    continue;
                try
                {
                    InvokeRuntime(d, arg);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        public object CloneForInstantiate(Func<Object, Object> remap)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.m_RuntimeCalls = new List<Delegate>();
            copy.m_PersistentCalls = new List<PersistentCall>();
            foreach (PersistentCall p in m_PersistentCalls)
            {
                Object target = ReferenceEquals(p.target, null) ? null : remap(p.target);
                copy.m_PersistentCalls.Add(new PersistentCall { target = target, call = p.call });
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        /// <summary>
        /// Unity's UnityEvent has no such runtime method: persistent listeners there come from
        /// serialized data, set in the editor or through UnityEditor.Events.UnityEventTools. In
        /// this stub they run before the runtime listeners, and RemoveAllListeners leaves them in
        /// place.
        /// </summary>
        public void AddPersistentListener<TTarget>(TTarget target, Action<TTarget> call) where TTarget : Object
        {
            AddPersistent(target, (t, a) => call((TTarget)t));
        }

        public void Invoke()
        {
            InvokeAll(null);
        }

        private protected override void InvokeRuntime(Delegate call, object arg)
        {
            ((UnityAction)call)();
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        /// <summary>
        /// As with the parameterless event, Unity has no runtime method of this kind; the stored
        /// call here casts the argument given to Invoke to T0.
        /// </summary>
        public void AddPersistentListener<TTarget>(TTarget target, Action<TTarget, T0> call) where TTarget : Object
        {
            AddPersistent(target, (t, a) => call((TTarget)t, (T0)a));
        }

        public void Invoke(T0 arg0)
        {
            InvokeAll(arg0);
        }

        private protected override void InvokeRuntime(Delegate call, object arg)
        {
            ((UnityAction<T0>)call)((T0)arg);
        }
    }
}
