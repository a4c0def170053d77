/*
 * Updates a model from state, control value and dt, and estimates ramp time.
 */
namespace SeltaVel.Core.Control.Tuning
{
    public interface ISystemModel
    {
        void Update(SystemState state, float controlValue, float dt);

        float EstimateRampTime(float rampingPoint);
    }
}
