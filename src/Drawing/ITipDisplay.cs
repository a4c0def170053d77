/*
 * Receives a tooltip to show.
 */
namespace SeltaVel.Core.Drawing
{
    public interface ITipDisplay
    {
        void SetTip(IToolTip tip);
    }
}
