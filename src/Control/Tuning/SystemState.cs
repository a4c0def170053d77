/*
 * Mutable position, rate and acceleration that models advance in place.
 */
namespace SeltaVel.Core.Control.Tuning
{
    public class SystemState
    {
        public float Position { get; set; }

        public float Rate { get; set; }

        public float Acceleration { get; set; }
    }
}
