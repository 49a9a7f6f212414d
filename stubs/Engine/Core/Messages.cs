// Engine-internal: finds and calls script methods by name (lifecycle calls, SendMessage, Invoke,
// animation events), any access level, with 0 or 1 parameter; an exception is logged and play goes
// on, as the engine does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        // args: 0 = no argument, 1 = one argument, -1 = either (no-parameter form first)
        internal static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (cache.TryGetValue(key, out var found)) return found;
            MethodInfo best = null;
            for (var t = type; t != null && best == null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n > 1) continue;
                    if (best == null || (args == 1 ? n == 1 : n == 0)) best = m;
                }
            }
            cache[key] = best;
            return best;
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        // calls name on b with value when it has a 1-parameter form, else the 0-parameter form
        internal static bool Call(Behaviour b, string name, object value, bool hasValue)
        {
            var m = Find(b.GetType(), name, hasValue ? 1 : 0);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                var pt = ps[0].ParameterType;
                if (value == null) args = new[] { ps[0].HasDefaultValue ? ps[0].DefaultValue : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
                else if (!pt.IsInstanceOfType(value) && value is IConvertible && !pt.IsEnum && pt.IsPrimitive) args = new[] { Convert.ChangeType(value, pt) };
                else args = new[] { value };
            }
            Invoke(b, m, args);
            return true;
        }
    }
}
