using System;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    /// <summary>
    /// Bit flags for lifting the min or max limit; Both is 3, which is Min plus Max.
    /// </summary>
    [Flags]
    public enum NoLimitMode
    {
        None = 0,
        Min = 1,
        Max = 2,
        Both = 3
    }
}
