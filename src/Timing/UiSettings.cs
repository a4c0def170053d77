/*
 * Immutable holder for a font size passed to UiSettingsRedefined handlers.
 */
namespace SeltaVel.Core.Timing
{
    public class UiSettings
    {
        public int FontSize { get; }

        public UiSettings(int fontSize)
        {
            FontSize = fontSize;
        }
    }
}
