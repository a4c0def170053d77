/*
 * Smooths a signal: a nonzero input pulls the output toward it by a clamped dt fraction, and a
 * zero input drains the output linearly down to zero.
 */
using SeltaVel.Core.Help;
using UnityEngine;
namespace SeltaVel.Core.Widgets.Lerping
{
    public class LerpWithZero
    {
        public float Run(float input, float dt) {
            dt = dt.Clamp01();
            if (input != 0f) {
                this._output = Mathf.Lerp(this._output, input, dt);
                this._zeroFall = float.NaN;
            }
            else if (input == 0f) {
                if (float.IsNaN(this._zeroFall)) {
                    // The output at the first zero step becomes the drain per unit dt; output 4
                    // with dt 0.25 gives 3, 2, 1, 0, and the clamp below stops it at zero.
                    this._zeroFall = this._output / 1f;
                }
                this._output -= this._zeroFall * dt;
                if (this._zeroFall > 0f) {
                    this._output = Mathf.Max(this._output, 0f);
                }
                else if (this._zeroFall < 0f) {
                    this._output = Mathf.Min(this._output, 0f);
                }
            }
            return this._output;
        }
        
        private float _output = 0f;
        
        private float _zeroFall = float.NaN;
    }
}
