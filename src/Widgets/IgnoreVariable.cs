using System;

namespace SeltaVel.Core.Widgets
{
    /// <summary>
    /// Marks a Var property that is deliberately left out of saving.
    /// </summary>
    public class IgnoreVariable : Attribute
    {
    }
}
