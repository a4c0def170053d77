using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace SeltaVel.Core.JsonPlus
{
    /// <summary>
    ///     Resolves the type names in loaded json as the default binder does, but refuses framework types other than
    ///     plain values and generic collections, so a shared or edited file can not have the loader build a type that
    ///     runs code of its own. The project's and the game's own types load as before.
    /// </summary>
    public class SaveTypesBinder : DefaultSerializationBinder
    {
        public static readonly SaveTypesBinder Instance = new SaveTypesBinder();

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = base.BindToType(assemblyName, typeName);

            if (!IsAllowed(type))
            {
                throw new JsonSerializationException("The type " + type.FullName + " may not be loaded from json.");
            }

            return type;
        }

        private static bool IsAllowed(Type type)
        {
            if (type.IsArray) return IsAllowed(type.GetElementType());

            if (type.IsGenericType && !type.GetGenericArguments().All(IsAllowed)) return false;

            if (!IsFramework(type)) return true;

            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
                   type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid) ||
                   type.Namespace == "System.Collections.Generic" ||
                   (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>));
        }

        private static bool IsFramework(Type type)
        {
            string name = type.Assembly.GetName().Name;

            return type.Assembly == typeof(object).Assembly || name == "System" || name == "netstandard" ||
                   name == "WindowsBase" || name.StartsWith("System.") || name.StartsWith("Microsoft.") ||
                   name.StartsWith("Presentation");
        }
    }
}
