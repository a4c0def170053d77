using System.Reflection;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public interface IAttrib
    {
        /// <summary>
        /// Must be unique among attributes, or saved values land on the wrong one.
        /// </summary>
        uint SaveIndex { get; set; } // A unique save key for this attribute

        VariableAttribute Attribute { get; set; }

        VariableModifier ModifierAttribute { get; set; }

        /// <summary>
        /// Returns the untyped variable; GetVar&lt;T&gt; returns it as Var&lt;T&gt;.
        /// </summary>
        Var GetBase(object obj); // Get the underlying variable

        Var<T> GetVar<T>(object obj); // Get the underlying variable cast as type T

        PropertyInfo Property { get; set; } // The underlying property info

        System.Type PropertyType { get; set; }

        /// <summary>
        /// The out value is assigned even when the test fails, so check the result first.
        /// </summary>
        bool Is<T>(object obj, out T theTypedOutput); // Test is the underlying variable is of type T, and if so out it.

        /// <summary>
        /// Enums come out as int through the out value.
        /// </summary>
        bool IsEnum(object obj, out int theTypedOutput); // Test is the underlying property is an Enum

        bool IsExtensionOf<T>(object obj, out T theTypedOutput);

        /// <summary>
        /// Only reference types qualify, because of the class constraint; IsExtensionOf has none.
        /// </summary>
        bool IsVarExtensionOf<T>(object obj, out T theTypedOutput)
            where T : class;

        /// <summary>
        /// HasChanged and IsDefault are separate checks, so they can disagree.
        /// </summary>
        bool HasChanged(object obj);

        bool IsDefault(object obj);
    }
}
