/*
 * Holds a molar mass in kilograms per kilomole; the unit argument is not checked and the value is
 * stored as given.
 */
namespace SeltaVel.Core.Units
{
    public struct MassPerMole
    {
        public double KgPerKMol { get; private set; }

        public MassPerMole(double m, MassPerMoleUnit unit) : this()
        {
            KgPerKMol = m;
        }
    }
}
