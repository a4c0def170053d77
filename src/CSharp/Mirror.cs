/*
 * Finds concrete classes that implement or inherit a given type across every assembly loaded into
 * the current AppDomain, and can instantiate them. Types come from GetLoadableTypes, which falls
 * back to the types that did load when an assembly throws ReflectionTypeLoadException. The results
 * are lazy queries, so the scan reruns on each enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;

namespace SeltaVel.Core.CSharp
{
    public static class Mirror
    {
        public static IEnumerable<Type> GetAllOfInterface<T>()
        {
            Type type = typeof(T);
            return GetAllOfInterface(type);
        }

        public static IEnumerable<Type> GetAllOfInterface(Type type)
        {
            var types = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(s =>
                {
                    bool error;
                    return s.GetLoadableTypes(out error);
                })
                .Where(p => type.IsAssignableFrom(p) && p.IsClass && !p.IsAbstract);

            return types;
        }

        public static IEnumerable<T> ConstructAllOfInterface<T>()
        {
            // Activator.CreateInstance needs a public parameterless constructor, and fresh
            // instances are made on every enumeration of the result.
            var types = GetAllOfInterface<T>().Select(t => (T)Activator.CreateInstance(t));
            return types;
        }

    }

    public static class AssemblyExtensions
    {
        public static IEnumerable<Type> GetLoadableTypes(this System.Reflection.Assembly assembly, out bool error)
        {
            if (assembly == null) throw new ArgumentNullException("assembly");
            try
            {
                error = false;
                return assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                error = true;
                return e.Types.Where(t => t != null);
            }
        }
    }
}
