// Stand-in for Unity's UnityEvent/UnityAction: runtime listeners, plus the inspector's persistent calls (set by the prefab loader, copied by Instantiate).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>An inspector-set call: a method of a behaviour, by name. Instantiate copies it pointed at the copy.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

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
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    /// <summary>An event with one argument (Slider, InputField): persistent calls only.</summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) => InvokePersistent(arg0);
    }
}
