// Stand-in for the Unity engine's UnityEngine.Events (not the real engine): UnityAction and
// UnityEvent, a list of listeners called in order by Invoke. Persistent listeners stand for the
// calls wired in the inspector: they run first and RemoveAllListeners keeps them, as in Unity.
// A copy made by Instantiate keeps its listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> m_Calls = new List<Delegate>();
        internal List<Delegate> m_PersistentCalls = new List<Delegate>();

        public void RemoveAllListeners() => m_Calls.Clear();
        protected void AddCall(Delegate call) { if (call is object) m_Calls.Add(call); }
        protected void RemoveCall(Delegate call) { int i = m_Calls.LastIndexOf(call); if (i >= 0) m_Calls.RemoveAt(i); }

        internal UnityEventBase CopyWithListeners()
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.m_Calls = new List<Delegate>(m_Calls);
            copy.m_PersistentCalls = new List<Delegate>(m_PersistentCalls);
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        /// <summary>Host only: a call wired as the inspector would wire it.</summary>
        public void AddPersistentListener(UnityAction call) => m_PersistentCalls.Add(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke()
        {
            foreach (Delegate d in m_PersistentCalls.ToArray()) ((UnityAction)d)();
            foreach (Delegate d in m_Calls.ToArray()) ((UnityAction)d)();
        }
    }
}
