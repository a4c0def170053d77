/*
 * Wraps delegates as a float return, evaluating both on every read, so the result follows whatever
 * the delegates capture.
 */
using System;

namespace SeltaVel.Core.Returns.Floats
{
    public class FloatReturnLambda : FloatReturnAbstract
    {
        private Func<float> _fnF;
        private Func<bool> _fnB;

        public FloatReturnLambda(Func<bool> fnB, Func<float> fnF)
        {
            _fnF = fnF;
            _fnB = fnB;
        }

        /// <summary>
        /// With no validity delegate, Valid is always true and Float always calls the value
        /// delegate.
        /// </summary>
        public FloatReturnLambda(Func<float> fnF)
        {
            _fnF = fnF;
            _fnB = () => true;
        }

        public override float Float
        {
            get
            {
                // Validity is checked first, so the value delegate is never called while invalid
                // and 0 is returned instead.
                if (Valid)
                {
                    return _fnF();
                }
                else
                {
                    return 0f;
                }
            }
        }

        public override bool Valid => _fnB();
    }
}
