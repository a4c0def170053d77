/*
 * Steps Current toward Target at a fixed number of units per second, with LerpTime as its
 * reciprocal in seconds per unit.
 */
using UnityEngine;
namespace SeltaVel.Core.Widgets.Lerping
{
    public class LinearLerpController : LerpControllerAbstract
    {
        public LinearLerpController(float lerpPerSecond) {
            this._lerpPerSecond = lerpPerSecond;
        }
        
        public override float LerpTime {
            get {
                return 1f / this._lerpPerSecond;
            }
            set {
                this._lerpPerSecond = 1f / value;
            }
        }
        
        public override void Update(float dt) {
            // MoveTowards never overshoots; at a rate of 2 with dt 0.1, Current goes from 0 to 0.2
            // toward a Target of 1.
            this.Current = Mathf.MoveTowards(this.Current, this.Target, this._lerpPerSecond * dt);
        }
        
        private float _lerpPerSecond;
    }
}
