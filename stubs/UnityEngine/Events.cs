// Stand-in for the Unity engine: UnityEvent and UnityAction, with persistent (inspector) listeners for the host.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        sealed class PersistentCall
        {
            public Object target;
            public string methodName;
            public object argument;
        }

        List<PersistentCall> persistent = new List<PersistentCall>();
        internal List<Delegate> calls = new List<Delegate>();

        /// <summary>
        /// A listener as Unity's inspector holds it: the target's method, called by reflection with no
        /// parameter, or with one: the given argument, else the event's own argument. Persistent listeners
        /// run before those added with AddListener, and Instantiate points them at the copy.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            persistent.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        /// <summary>Removes the listeners added with AddListener (not the persistent ones).</summary>
        public void RemoveAllListeners() => calls.Clear();

        internal void InvokePersistent(bool hasArgument, object eventArgument)
        {
            foreach (PersistentCall p in persistent.ToArray())
            {
                if (!p.target) continue;
                object arg = p.argument ?? (hasArgument ? eventArgument : null);
                MethodInfo method = FindMethod(p.target.GetType(), p.methodName, arg);
                if (method is null)
                {
                    Debug.LogError("No method " + p.methodName + " on " + p.target.GetType().Name + " for a persistent listener");
                    continue;
                }
                object[] args = method.GetParameters().Length == 0 ? new object[0] : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
                try { method.Invoke(p.target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
            }
        }

        static MethodInfo FindMethod(Type type, string name, object arg)
        {
            MethodInfo withArg = null, noArg = null;
            for (Type t = type; !(t is null); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) noArg ??= m;
                    else if (ps.Length == 1 && arg != null && Convert(arg, ps[0].ParameterType) != null) withArg ??= m;
                }
            return withArg ?? noArg;
        }

        static object Convert(object arg, Type type)
        {
            if (arg is null || type.IsInstanceOfType(arg)) return arg;
            try { return arg is IConvertible ? System.Convert.ChangeType(arg, type) : null; }
            catch (Exception) { return null; }
        }

        /// <summary>The copy Instantiate gives: persistent targets inside the copied hierarchy point to the copy,
        /// listeners added at run time are not copied.</summary>
        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = new List<Delegate>();
            copy.persistent = persistent.ConvertAll(p => new PersistentCall
            {
                target = !(p.target is null) && map.TryGetValue(p.target, out Object mapped) ? mapped : p.target,
                methodName = p.methodName,
                argument = p.argument,
            });
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke()
        {
            InvokePersistent(false, null);
            foreach (Delegate call in calls.ToArray()) ((UnityAction)call)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(true, arg0);
            foreach (Delegate call in calls.ToArray()) ((UnityAction<T0>)call)(arg0);
        }
    }
}
