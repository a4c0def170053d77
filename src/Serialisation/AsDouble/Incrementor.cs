/*
 * A counter whose Inc property hands out the current value and then advances it, used as a write
 * cursor.
 */
namespace SeltaVel.Core.Serialisation.AsDouble
{
    public class Incrementor
    {
        public int Value;

        /// <summary>
        /// Post-increment: for example, with Value 5, Inc returns 5 and leaves Value at 6.
        /// </summary>
        public int Inc
        {
            get
            {
                var current = Value;
                Value++;
                return current;
            }
        }

        /// <summary>
        /// The conversion reads Value without advancing it, so a bounds check does not move the
        /// cursor.
        /// </summary>
        public static implicit operator int(Incrementor a)
        {
            return (a.Value);
        }
    }
}
