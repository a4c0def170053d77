/*
 * Adapts a reflected property, read directly on the owning object, to a Var through
 * AttribProtoBase; the value comes back null when the stored value is not the requested Var type.
 */
using System.Reflection;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public class AttribProto : AttribProtoBase
    {
        public AttribProto(PropertyInfo property) : base(property)
        {
        }

        public override Var<T> GetVar<T>(object obj)
        {
            return Property.GetValue(obj) as Var<T>;
        }

        public override Var GetBase(object obj)
        {
            return Property.GetValue(obj) as Var;
        }
    }
}
