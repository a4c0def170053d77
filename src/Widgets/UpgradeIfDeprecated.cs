using System;

namespace SeltaVel.Core.Widgets
{
    /// <summary>
    /// Converts a setting loaded from a save whose version lies in [From, To]. A property may
    /// carry several.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public abstract class UpgradeIfDeprecated : Attribute
    {
        public Version From { get; protected set; }
        public Version To { get; protected set; }

        /// <summary>
        /// Receives the property's value, which is the Var holding the loaded setting.
        /// </summary>
        public abstract void Convert(object var);
    }
}
