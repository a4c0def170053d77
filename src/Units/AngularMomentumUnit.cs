/*
 * Angular momentum unit; newton metre seconds is the sole member.
 */
namespace SeltaVel.Core.Units
{
    public enum AngularMomentumUnit
    {
        Nms
    }
}
