/*
 * Describes one Var-typed property marked with VariableAttribute. It caches that attribute, the
 * save modifier and the value type carried inside the Var. It then answers typed queries about
 * that property on a given object. Concrete subclasses decide how the Var instance is reached from
 * the object, through GetBase and GetVar. The other members build on those two accessors.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public abstract class AttribProtoBase : IAttrib
    {
        private static readonly HashSet<Type> OkayInputTypes = new HashSet<Type>();

        protected AttribProtoBase(PropertyInfo property)
        {
            Property = property;

            Attribute = property.GetCustomAttribute<VariableAttribute>();
            // Properties without a VariableModifier behave as if declared SaveNonDefault with both
            // flags true.
            ModifierAttribute = property.GetCustomAttribute<VariableModifier>() ?? new VariableModifier(SaveModifier.SaveNonDefault, true, true);

            var t = Property.PropertyType;
            TheVarType = t;

            // Walks from the declared Var type up through its base types, and records the argument
            // of each type that has exactly one generic argument. The highest such type wins.
            // Example: a property of type VarX : Var<int> has no generic arguments, but its base
            // Var<int> has one, so PropertyType becomes int.
            while (t != null)
            {
                if (t.GenericTypeArguments.Length == 1)
                {
                    PropertyType = t.GenericTypeArguments[0];
                    t = t.BaseType;
                }
                else if (t == t.BaseType)
                {
                    break;
                }
                else
                {
                    t = t.BaseType;
                }
            }

            // Attribute is read without a null check, so the property must carry
            // VariableAttribute. AttribSet only builds prototypes for properties that do.
            SaveIndex = Attribute.Index;
        }

        /// <summary>
        /// Requires an exact type match; a value type that merely derives from T returns false
        /// here. Use IsExtensionOf for that case.
        /// </summary>
        public bool Is<T>(object obj, out T theTypedOutput)
        {
            if (PropertyType == typeof(T))
            {
                theTypedOutput = GetVar<T>(obj).Us;
                return true;
            }

            theTypedOutput = default(T);
            return false;
        }

        public bool IsExtensionOf<T>(object obj, out T theTypedOutput)
        {
            // Tests the contained value type, not the Var wrapper. Example: T = object accepts
            // every property.
            if (typeof(T).IsAssignableFrom(PropertyType))
            {
                var typedOutput = GetBase(obj).GetUntypedObject();
                theTypedOutput = (T) typedOutput;
                return true;
            }

            theTypedOutput = default(T);
            return false;
        }

        public bool IsVarExtensionOf<T>(object obj, out T theTypedOutput) where T : class
        {
            // Unlike IsExtensionOf, this tests the wrapper's declared type (TheVarType) rather
            // than the value it holds.
            if (typeof(T).IsAssignableFrom(TheVarType))
            {
                theTypedOutput = GetBase(obj) as T;
                return true;
            }

            theTypedOutput = default(T);
            return false;
        }

        public bool IsEnum(object obj, out int theTypedOutput)
        {
            if (PropertyType.IsEnum)
            {
                var typedOutput = GetBase(obj).GetUntypedObject();
                // Unboxes the value straight to int. This relies on the boxed enum being unboxable
                // as int.
                theTypedOutput = (int) typedOutput;
                return true;
            }

            theTypedOutput = 0;
            return false;
        }

        public bool HasChanged(object obj)
        {
            // Reading the flag also clears it, so a second call returns false until the value
            // changes again. A missing Var counts as unchanged.
            return GetBase(obj)?.GetAndResetChangeFlag() ?? false;
        }

        public bool IsDefault(object obj)
        {
            // A missing Var is treated as still holding its default.
            return GetBase(obj)?.RetainsDefaultValue() ?? true;
        }

        public abstract Var GetBase(object obj);
        public abstract Var<T> GetVar<T>(object obj);

        public uint SaveIndex { get; set; }
        public PropertyInfo Property { get; set; }
        public VariableAttribute Attribute { get; set; }
        public VariableModifier ModifierAttribute { get; set; }
        public Type PropertyType { get; set; }
        public Type TheVarType { get; set; }

        public override string ToString()
        {
            return string.Format("Contains type of {0}. Is of type {1}. Save index {2}. Attribute name/description {3}/{4}.",
                PropertyType.Name, TheVarType.Name, SaveIndex, Attribute.Name, Attribute.Description);
        }
    }
}
