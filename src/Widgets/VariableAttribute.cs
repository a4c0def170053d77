using System;

namespace SeltaVel.Core.Widgets
{
    /// <summary>
    /// Tags a Var property as a setting that PrototypeSystem saves. Index is its save slot and
    /// must be unique within the set; -1 becomes uint.MaxValue, which means no fixed slot.
    /// </summary>
    public class VariableAttribute : Attribute
    {
        public uint Index { get; }
        public string Name { get; }
        public string Description { get; }

        public VariableAttribute(int index, string name, string description)
        {
            Index = (uint) index;
            Name = name;
            Description = description;
        }
    }
}
