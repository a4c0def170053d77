/*
 * A time adjuster contract that only exposes whether it is visible.
 */
namespace SeltaVel.Core.Timing
{
    public interface ITimeAdjuster
    {
        bool IsVisible { get; }
    }
}
