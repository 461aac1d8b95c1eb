// Stand-in for the Unity engine (UnityEngine.Events): UnityAction and UnityEvent (run-time listeners, which a clone does not copy, as in Unity;
// persistent calls, serialized with the event and copied by a clone).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call set in the Inspector: a public method by name on the target (or, when the target lacks it, on the first
    // component of the target's object that has it), with no argument or the event's own argument.
    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] private Object m_Target;
        [SerializeField] private string m_MethodName;

        internal void Invoke(object[] args)
        {
            if (m_Target == null || string.IsNullOrEmpty(m_MethodName)) return;
            GameObject tGo = m_Target as GameObject ?? (m_Target as Component)?.gameObject;
            var tTargets = new List<object> { m_Target };
            if (tGo != null) tTargets.AddRange(tGo.GetComponents<Component>());
            foreach (object tTarget in tTargets)
            {
                foreach (object[] tArgs in new[] { args, Array.Empty<object>() })
                {
                    Type[] tTypes = Array.ConvertAll(tArgs, a => a?.GetType() ?? typeof(object));
                    MethodInfo tMethod = tTarget.GetType().GetMethod(m_MethodName, BindingFlags.Instance | BindingFlags.Public, null, tTypes, null);
                    if (tMethod == null) continue;
                    try { tMethod.Invoke(tTarget, tArgs); }
                    catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
                    return;
                }
            }
            Debug.LogError("UnityEvent: no public method " + m_MethodName + " on " + m_Target.name);
        }
    }

    [Serializable]
    internal class PersistentCallGroup
    {
        [SerializeField] private List<PersistentCall> m_Calls = new List<PersistentCall>();

        internal void Invoke(object[] args) { foreach (PersistentCall tCall in m_Calls.ToArray()) tCall?.Invoke(args); }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private PersistentCallGroup m_PersistentCalls = new PersistentCallGroup();

        protected void InvokePersistent(object[] args) { m_PersistentCalls?.Invoke(args); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> m_Calls;
        private List<UnityAction> Calls { get { return m_Calls ?? (m_Calls = new List<UnityAction>()); } }
        public void AddListener(UnityAction call) { Calls.Add(call); }
        public void Invoke()
        {
            InvokePersistent(Array.Empty<object>());
            foreach (UnityAction tCall in Calls.ToArray()) tCall();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0>> m_Calls;
        private List<UnityAction<T0>> Calls { get { return m_Calls ?? (m_Calls = new List<UnityAction<T0>>()); } }
        public void AddListener(UnityAction<T0> call) { Calls.Add(call); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> tCall in Calls.ToArray()) tCall(arg0);
        }
    }
}
