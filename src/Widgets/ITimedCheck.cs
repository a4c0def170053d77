using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Widgets
{
    /// <summary>
    /// Check fed with time steps that says when its trigger time has passed.
    /// </summary>
    public interface ITimedCheck
    {
        bool Check(float dt);

        bool Check(ITimeStep dt);

        bool Check(ISectorTimeStep dt);
    }
}
