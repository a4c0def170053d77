/*
 * Abstract base for float-valued returns that pair a value with a validity flag.
 */
namespace SeltaVel.Core.Returns.Floats
{
    public abstract class FloatReturnAbstract : IFloatReturn
    {
        public abstract float Float { get; }
        public abstract bool Valid { get; }
    }
}
