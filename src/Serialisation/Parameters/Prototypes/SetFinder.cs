/*
 * Finds by reflection each instance property of an object whose declared type is PrototypeSystem
 * or derives from it, and caches the resulting ProtoSystemStub per runtime type so the reflection
 * runs once per type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public static class SetFinder
    {
        /// <summary>
        /// The cache is keyed only by type, so the PrototypeSystem values handed to AddProperty
        /// come from the first object of that type, and later objects of the type get that same
        /// stub back.
        /// </summary>
        public static ProtoSystemStub GetAllPackages(object obj)
        {
            Type type = obj.GetType();
            ProtoSystemStub result;
            if (SetFinder.alreadyFound.TryGetValue(type, out result))
            {
                return result;
            }
            ProtoSystemStub protoSystemStub = new ProtoSystemStub(type);
            // These flags also return inherited public and protected properties, but not private
            // properties declared on base classes.
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo propertyInfo = properties[i];
                if (typeof(PrototypeSystem).IsAssignableFrom(propertyInfo.PropertyType))
                {
                    PrototypeSystem p = propertyInfo.GetValue(obj) as PrototypeSystem;
                    protoSystemStub.AddProperty(propertyInfo, p);
                }
            }
            SetFinder.alreadyFound[type] = protoSystemStub;
            return protoSystemStub;
        }

        private static Dictionary<Type, ProtoSystemStub> alreadyFound = new Dictionary<Type, ProtoSystemStub>();
    }
}
