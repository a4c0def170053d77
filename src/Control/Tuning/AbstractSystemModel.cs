/*
 * Base for plant models that step a SystemState forward and estimate ramp times.
 */
namespace SeltaVel.Core.Control.Tuning
{
    public abstract class AbstractSystemModel : ISystemModel
    {
        public abstract void Update(SystemState state, float controlValue, float dt);

        public abstract float EstimateRampTime(float rampingPoint);
    }
}
