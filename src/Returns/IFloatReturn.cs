/*
 * A float result paired with a flag for whether it is valid.
 */
namespace SeltaVel.Core.Returns
{
    public interface IFloatReturn
    {
        float Float { get; }

        bool Valid { get; }
    }
}
