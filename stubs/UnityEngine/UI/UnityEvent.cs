// Stand-in for Unity's UnityEvent, UnityEvent<T> and UnityAction (UnityEngine.Events): runtime listeners plus
// persistent calls (target + method name) that builders add and Instantiate remaps.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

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

        public void AddPersistentListener(Object target, string methodName)
        {
            // Unity adds persistent calls only in the editor, through UnityEventTools and from a
            // delegate; this stub takes a target and a method name at runtime.
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        // Calls each persistent method found by name (any visibility, base types too); skips destroyed targets.
        protected void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null) continue;
                MethodInfo method = Find(call.target.GetType(), call.methodName, args);
                if (method == null && args.Length > 0) method = Find(call.target.GetType(), call.methodName, args = new object[0]);
                if (method == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                try { method.Invoke(call.target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        static MethodInfo Find(Type type, string name, object[] args)
        {
            for (; type != null; type = type.BaseType)
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name != name || ps.Length != args.Length) continue;
                    bool fits = true;
                    for (int i = 0; i < ps.Length; i++)
                        fits &= args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
                    if (fits) return m;
                }
            return null;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction call in m_Calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// Only persistent calls run here; Unity's UnityEvent&lt;T0&gt; also keeps runtime
        /// listeners added with AddListener(UnityAction&lt;T0&gt;).
        /// </summary>
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
        }
    }
}
