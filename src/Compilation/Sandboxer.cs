/*
 * Runs a method from an assembly file inside a separate AppDomain that is granted only execution
 * permission. MakeThisDomain creates the restricted domain, and CreateSandboxer builds a Sandboxer
 * inside it and returns a proxy. Callers then use LoadDodgyAssembly, MakeClassGetMethod and
 * GetReturn on that proxy in that order, since each step relies on the field the step before it
 * stored. Because Sandboxer derives from MarshalByRefObject, these calls run in the other domain
 * rather than locally.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;

namespace SeltaVel.Core.Compilation
{
    public class Sandboxer : MarshalByRefObject
    {
        private Assembly _assembly;

        private MethodInfo _method;
        private object _class;

        public void LoadDodgyAssembly(string path)
        {
            _assembly = Assembly.LoadFrom(path);
        }

        /// <summary>
        /// Activator.CreateInstance needs a public parameterless constructor, and GetMethod(string)
        /// finds only public methods, throwing AmbiguousMatchException when the name is overloaded.
        /// </summary>
        public void MakeClassGetMethod(string className, string methodName)
        {
            _class = Activator.CreateInstance(_assembly.GetType(className));
            _method = _class.GetType().GetMethod(methodName);
        }

        public object GetReturn(params object[] args)
        {
            return _method.Invoke(_class, args);
        }
    }

    
    public static class MakeDomain
    {
        public static AppDomain MakeThisDomain(string domainName)
        {
         
            // Gather executing assembly
            Assembly assembly = Assembly.GetExecutingAssembly();
            
            // Make restricted permissions
            var permissionSet = new PermissionSet(PermissionState.None);
            // The set starts from PermissionState.None and gains only the Execution flag, so code
            // in the domain may run but receives no other permission, such as file access.
            permissionSet.AddPermission( new System.Security.Permissions.SecurityPermission(SecurityPermissionFlag.Execution));

            AppDomainSetup domainSetup = new AppDomainSetup
            {
                ApplicationBase = assembly.Location
            };

            // Create new domain
            AppDomain domain = AppDomain.CreateDomain(domainName, null, domainSetup, permissionSet, new StrongName[]{});

            return domain;
        }
        
        /// <summary>
        /// Get an instance of Sandboxer in the target domain
        /// </summary>
        /// <param name="restrictedDomain"></param>
        /// <returns></returns>
        public static Sandboxer CreateSandboxer(AppDomain restrictedDomain)
        {
            // Loads Sandboxer's own module file into the target domain and creates the object
            // there; Unwrap returns a proxy, so later calls on it execute inside that domain.
            ObjectHandle handle = Activator.CreateInstanceFrom( restrictedDomain,
                typeof(Sandboxer).Assembly.ManifestModule.FullyQualifiedName,
                typeof(Sandboxer).FullName);

            Sandboxer sandboxer = (Sandboxer)handle.Unwrap();

            return sandboxer;
        }
    }
}
