// Stand-in for UnityEngine.Events (Unity engine, not rebuilt): UnityAction and UnityEvent with 0 to
// 2 arguments. Listeners added at run time are not serialized, so an Instantiate clone starts
// with none, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only listeners added in code exist here, but Unity also invokes persistent listeners set
        /// in the Inspector.
        /// </summary>
        [NonSerialized] List<Delegate> m_Calls;
        internal List<Delegate> Calls => m_Calls ??= new List<Delegate>();

        protected void Add(Delegate call) => Calls.Add(call);

        protected void Remove(Delegate call)
        {
            // This removes only the last matching entry, whereas Unity removes every matching
            // listener.
            int index = Calls.LastIndexOf(call);
            if (index >= 0) Calls.RemoveAt(index);
        }

        public void RemoveAllListeners() => Calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (Delegate call in Calls.ToArray()) ((UnityAction)call)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { foreach (Delegate call in Calls.ToArray()) ((UnityAction<T0>)call)(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (Delegate call in Calls.ToArray()) ((UnityAction<T0, T1>)call)(arg0, arg1); }
    }
}
