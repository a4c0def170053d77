/*
 * Exposes a single double for the JSON converters to read and write.
 */
namespace SeltaVel.Core.JsonPlus.Converters
{
    public interface IOneDoubleToSave
    {
        double OurDoubleToSave { get; set; }
    }
}
