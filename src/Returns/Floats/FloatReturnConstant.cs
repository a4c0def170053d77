/*
 * A float return that always holds the fixed value given at construction and is always valid.
 */
namespace SeltaVel.Core.Returns.Floats
{
    public class FloatReturnConstant : FloatReturnAbstract
    {
        private float _f;
        public FloatReturnConstant(float f)
        {
            _f = f;
        }

        public override bool Valid => true;
        public override float Float => _f;
    }
}
