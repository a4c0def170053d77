/*
 * Reaches a Var that lives inside nested SubPack objects rather than on the root object.
 * Reflection walks the stored chain of pack properties down to the innermost pack, then reads the
 * variable there. The pack's index offset is added to the variable's own save index.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public class AttribProtoFromPack : AttribProtoBase
    {
        private IEnumerable<PropertyInfo> subPackProperties { get; set; }

        public AttribProtoFromPack(PropertyInfo property, uint saveIndexOffset, IEnumerable<PropertyInfo> subObject) : base(property)
        {
            SaveIndex += saveIndexOffset;
            // AttribSet passes the chain innermost-first, so it is reversed here to walk from the
            // root. Example: root.A.B.V arrives as [B, A] and is walked A then B.
            subPackProperties = subObject.Reverse();
        }

        public override Var<T> GetVar<T>(object obj)
        {
            var obj2 = GetObj(obj);

            return Property.GetValue(obj2) as Var<T>;
        }

        private object GetObj(object obj)
        {
            foreach (var o in subPackProperties)
                obj = o.GetValue(obj);

            return obj;
        }

        public override Var GetBase(object obj)
        {
            var obj2 = GetObj(obj);

            return Property.GetValue(obj2) as Var;
        }
    }
}
