/*
 * Holds an electric current in amperes; a unit other than Amp leaves it at 0, and ToString prints
 * it with two decimals.
 */
namespace SeltaVel.Core.Units
{
    public struct Current
    {
        public double Amp { get; }

        public Current(double a, CurrentUnit units) : this()
        {
            switch (units)
            {
                case CurrentUnit.Amp:
                    Amp = a;
                    break;
            }
        }

        public static string Symbol => "i [A]";

        public override string ToString()
        {
            return $"{Amp:0.00} A";
        }
    }
}
