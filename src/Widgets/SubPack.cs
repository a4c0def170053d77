using System;

namespace SeltaVel.Core.Widgets
{
    /// <summary>
    /// Marks a property holding a nested group of settings. IndexOffset is added to the save
    /// indices of every setting inside it.
    /// </summary>
    public class SubPack : Attribute
    {
        public uint IndexOffset { get; }

        public SubPack(int offset)
        {
            IndexOffset = (uint) offset;
        }
    }
}
