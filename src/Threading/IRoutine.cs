/*
 * A routine that the caller updates, with a settable waiting-to-run flag.
 */
namespace SeltaVel.Core.Threading
{
    public interface IRoutine
    {
        bool WaitingToRun { get; set; }
        void Update();
    }
}
