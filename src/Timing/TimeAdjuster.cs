/*
 * An ITimeAdjuster whose only state is a visibility flag, default true, fixed at construction.
 */
namespace SeltaVel.Core.Timing
{
    public class TimeAdjuster : ITimeAdjuster
    {
        public bool IsVisible { get; }

        public TimeAdjuster(bool visible = true)
        {
            IsVisible = visible;
        }
    }

}
