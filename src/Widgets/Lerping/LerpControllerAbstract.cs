/*
 * Base for controllers that step Current toward a Target set through AimFor; subclasses set the
 * speed through LerpTime and do the stepping in Update.
 */
namespace SeltaVel.Core.Widgets.Lerping
{
    public abstract class LerpControllerAbstract : ILerpController
    {
        public float Current { get; protected set; }
        
        public float Target { get; private set; }
        
        public void AimFor(float x) {
            this.Target = x;
        }
        
        public abstract float LerpTime { get; set; }
        
        public abstract void Update(float dt);
    }
}
