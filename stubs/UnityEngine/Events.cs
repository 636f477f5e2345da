// Stand-in for UnityEngine.Events: UnityEvent and UnityEvent<T> with runtime listeners and the
// persistent (inspector) calls that the host wires as a designer would, invoked by method name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public enum UnityEventCallState { Off = 0, RuntimeOnly = 2 }

    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        class PersistentCall
        {
            public Object target;
            public string methodName;
            public object argument;
            public bool hasArgument;
            public UnityEventCallState state = UnityEventCallState.RuntimeOnly;
        }

        List<PersistentCall> persistent = new List<PersistentCall>();

        /// <summary>
        /// Host: an inspector call of the named public method on target, with a fixed argument when
        /// one is given, else the event's own argument (if the method takes one).
        /// </summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            persistent.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            persistent.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });
        }

        public int GetPersistentEventCount() { return persistent.Count; }
        public string GetPersistentMethodName(int index) { return persistent[index].methodName; }
        public Object GetPersistentTarget(int index) { return persistent[index].target; }
        public void SetPersistentListenerState(int index, UnityEventCallState state) { persistent[index].state = state; }

        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (PersistentCall call in persistent.ToArray())
            {
                if (call.state == UnityEventCallState.Off || call.target == null) continue;
                // The method is looked up by name at every invoke, preferring one whose parameter
                // count fits the fixed or event argument; Unity binds a persistent call to the
                // exact method signature chosen in the inspector.
                MethodInfo method = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .Where(m => m.Name == call.methodName && m.GetParameters().Length <= 1)
                    .OrderByDescending(m => m.GetParameters().Length == (call.hasArgument ? 1 : eventArgs.Length) ? 1 : 0)
                    .FirstOrDefault();
                if (method == null)
                {
                    Debug.LogError("Method " + call.methodName + " not found on " + call.target);
                    continue;
                }
                object[] args = method.GetParameters().Length == 0 ? null : call.hasArgument ? new[] { call.argument } : eventArgs;
                try
                {
                    method.Invoke(call.target, args);
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException;
                }
            }
        }

        internal UnityEventBase CopyPersistent(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall call in persistent)
            {
                Object target;
                if (call.target == null || !map.TryGetValue(call.target, out target)) target = call.target;
                copy.persistent.Add(new PersistentCall
                {
                    target = target, methodName = call.methodName, argument = call.argument,
                    hasArgument = call.hasArgument, state = call.state
                });
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        /// <summary>Runtime listeners only; inspector calls stay.</summary>
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            UnityAction[] runtime = listeners.ToArray();
            InvokePersistent(new object[0]);
            foreach (UnityAction call in runtime) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            UnityAction<T0>[] runtime = listeners.ToArray();
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> call in runtime) call(arg0);
        }
    }
}
