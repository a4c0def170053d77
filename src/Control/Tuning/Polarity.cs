/*
 * Positive or negative polarity, or Undetermined while not yet known.
 */
namespace SeltaVel.Core.Control.Tuning
{
    public enum Polarity
    {
        Undetermined,
        Positive,
        Negative
    }
}
