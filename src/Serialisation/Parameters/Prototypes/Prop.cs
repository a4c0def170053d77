/*
 * Pairs a reflected property with a uniqueId and an index, and reads that property from an object
 * as a PrototypeSystem.
 */
using System;
using System.Reflection;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public class Prop
    {
        public PropertyInfo PropertyInfo { get; set; }

        public uint Index { get; set; }

        public uint UniqueId { get; set; }

        public Prop(PropertyInfo propertyInfo, uint uniqueId, uint index)
        {
            this.PropertyInfo = propertyInfo;
            this.UniqueId = uniqueId;
            this.Index = index;
        }

        public PrototypeSystem GetSystem(object obj)
        {
            // Returns null when the property's value is not a PrototypeSystem.
            return this.PropertyInfo.GetValue(obj) as PrototypeSystem;
        }

        public override string ToString()
        {
            // For example, an id of 4 and an index of 2 give "ID 4. Index 2. " followed by the
            // property's text.
            return string.Format("ID {0}. Index {1}. {2}", this.UniqueId, this.Index, this.PropertyInfo.ToString());
        }
    }
}
