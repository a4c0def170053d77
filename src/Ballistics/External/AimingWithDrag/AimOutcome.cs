/*
 * Lists the results of an aiming-with-drag calculation, from success to several kinds of failure.
 */
namespace SeltaVel.Core.Ballistics.External.AimingWithDrag
{
    public enum AimOutcome
    {
        Successful,
        SuccessfulNoNeedForDrag,
        CannotReachEvenWithNoDrag,
        CannotReachInTime,
        SolutionNotReached,
        DidNotActuallyHit,
        UndiagnosedError
    }
}
