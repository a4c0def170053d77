/*
 * Bribing is either disallowed or fully available through the UI.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Enumerations
{
    public enum BribingRules
    {
        NoBribing,
        FullUiBribing
    }
}
