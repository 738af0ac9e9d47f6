/*
 * Uses reflection over one assembly's types to map TBUIAttribute codes to classes, and to choose a
 * most-derived concrete subclass for a given framework type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TorveRex.Bizlogic
{
    /// <summary>
    /// 模块/页面注册表：由程序中各类上的 TBUIAttribute 建立
    /// </summary>
    public static class TBUIRegistry
    {
        public static Dictionary<string, Type> Build(Assembly assembly)
        {
            Dictionary<string, Type> registry = new Dictionary<string, Type>();
            foreach (Type type in assembly.GetTypes())
            {
                foreach (TBUIAttribute attr in type.GetCustomAttributes(typeof(TBUIAttribute), false))
                {
                    // The first type found keeps a code unless a later one is marked override.
                    // Among several overrides the last in GetTypes order wins, and a plain mark
                    // never replaces one.
                    if (!registry.ContainsKey(attr.Code) || attr.IsOverride)
                    {
                        registry[attr.Code] = type;
                    }
                }
            }
            return registry;
        }
    }

    /// <summary>
    /// 省份版本：框架创建的类由本省的子类替换（取最末一级的子类）
    /// </summary>
    public static class ProvinceTypes
    {
        public static Type Resolve(Type baseType)
        {
            Type[] types = baseType.Assembly.GetTypes();
            Type result = baseType;
            foreach (Type t in types)
            {
                // Moves to a concrete subtype that has no concrete subtype of its own. Once result
                // is such a leaf nothing else qualifies, so the first leaf in GetTypes order wins,
                // and with no subtypes baseType is returned.
                if (!t.IsAbstract && result.IsAssignableFrom(t) && t != result && !types.Any(s => s != t && t.IsAssignableFrom(s) && !s.IsAbstract))
                {
                    result = t;
                }
            }
            return result;
        }

        public static T Create<T>(params object[] args)
        {
            // args must fit a constructor of the resolved type, not only of T.
            return (T)Activator.CreateInstance(Resolve(typeof(T)), args);
        }
    }
}
