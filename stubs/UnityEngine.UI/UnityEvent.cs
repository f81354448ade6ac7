// Stand-in for Unity's UnityEvent/UnityAction: runtime listeners, plus the inspector's persistent calls (set by the prefab loader, copied by Instantiate).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>An inspector-set call: a method of a behaviour, by name. Instantiate copies it pointed at the copy.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>For the prefab loader: a call the inspector would have set (a method with no or one parameter).</summary>
        internal void AddPersistentCall(MonoBehaviour target, string methodName)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        protected void InvokePersistent(object arg)
        {
            foreach (PersistentCall c in m_PersistentCalls.ToArray())
                if (c.target is MonoBehaviour mb && mb != null) Engine.Call(mb, c.methodName, arg);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}
