/*
 * Lerp controller with no transition: every Update snaps Current to Target, and LerpTime always
 * reads 0 and ignores assignment.
 */
namespace SeltaVel.Core.Widgets.Lerping
{
    public class InstantLerpController : LerpControllerAbstract
    {
        public override float LerpTime {
            get {
                return 0f;
            }
            set {
            }
        }
        
        public override void Update(float dt) {
            this.Current = this.Target;
        }
    }
}
