/*
 * Exposes the contents of a local string as one settable property.
 */
namespace SeltaVel.Core.JsonPlus.Converters
{
    public interface ILocalString
    {
        string Contents { get; set; }
    }
}
