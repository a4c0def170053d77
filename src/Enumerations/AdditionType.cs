/*
 * How an entry is applied: add, replace, or add-or-remove.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Enumerations
{
    public enum AdditionType
    {
        Add,
        Replace,
        AddOrRemove
    }
}
