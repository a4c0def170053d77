/*
 * Stores newtons per square metre, which are treated as equal to pascals, and converts to Torr,
 * mmHg, mbar, atm, psi, kPa and GPa. Atm is derived from Torr, and Torr is derived from pascals
 * using 101325 Pa to 760 Torr. Arithmetic stays in pascals, and comparisons use kPascal. Operators
 * involving PerPressure or MassPerPressure work in Torr, and multiplying by an Area gives a Force
 * in newtons.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
    public struct Pressure
    {
        #region Complex Variables

        [JsonProperty]
        public double NewtonPerMsquared { get; private set; }

        public double Pascal => NewtonPerMsquared;

        /// <summary>
        /// 101325 Pa gives 760 Torr, and atm then divides by 760 to give 1.
        /// </summary>
        public double Torr => NewtonPerMsquared / 101325 * 760;

        public double mmHg => NewtonPerMsquared / 133.3223876953125;

        public double mbar => NewtonPerMsquared / 100;

        public double atm => Torr / 760;

        public double psi => NewtonPerMsquared / 6894.7568359375;

        public double GigaPascal => Pascal / 1000000000;

        public double kPascal => Pascal / 1000f;

        #endregion

        public Pressure(double t, PressureUnit unit)
        {
            switch (unit)
            {
                case PressureUnit.NewtonPerMsquared:
                    NewtonPerMsquared = t;
                    break;
                case PressureUnit.Pascal:
                    NewtonPerMsquared = t;
                    break;
                case PressureUnit.Torr:
                    // Reverses Torr, so 760 Torr becomes 101325 Pa.
                    NewtonPerMsquared = t * 101325 / 760;
                    break;
                case PressureUnit.mmHg:
                    NewtonPerMsquared = t * 133.3223876953125;
                    break;
                case PressureUnit.mbar:
                    NewtonPerMsquared = t * 100;
                    break;
                case PressureUnit.atm:
                    NewtonPerMsquared = t * 101325;
                    break;
                case PressureUnit.psi:
                    NewtonPerMsquared = t * 6894.7568359375;
                    break;
                case PressureUnit.GigaPascal:
                    NewtonPerMsquared = t * 1000000000;
                    break;
                case PressureUnit.kPascal:
                    NewtonPerMsquared = t * 1000f;
                    break;
                default:
                    // An unrecognised unit leaves the pressure at zero.
                    NewtonPerMsquared = 0;
                    System.Exception exception = new System.NotImplementedException("This pressure unit is not supported");
                    break;
            }
        }

        /// <summary>
        /// This is a public static field that is not readonly, so an assignment anywhere changes it
        /// for every later reader. It starts at 101 kPa (101000 Pa), which is separate from the
        /// 101325 Pa used by the Torr and atm conversions.
        /// </summary>
        public static Pressure AtmosphericPressure = new Pressure(101d, PressureUnit.kPascal);
        
        /// <summary>
        /// Clamps negative pressures to zero and keeps positive ones as they are.
        /// </summary>
        public Pressure NoLessThanZero => new Pressure(System.Math.Max(0d, NewtonPerMsquared), PressureUnit.NewtonPerMsquared);

        /// <summary>
        /// if press positive
        /// </summary>
        public bool IsPositive => NewtonPerMsquared > 0;

        #region Operator Overload

        public static Pressure operator -(Pressure a, Pressure b)
        {
            return new Pressure(a.NewtonPerMsquared - b.NewtonPerMsquared, PressureUnit.NewtonPerMsquared);
        }

        public static double operator /(Pressure a, Pressure b)
        {
            return a.NewtonPerMsquared / b.NewtonPerMsquared;
        }

        public static Pressure operator +(Pressure a, Pressure b)
        {
            return new Pressure(a.NewtonPerMsquared + b.NewtonPerMsquared, PressureUnit.NewtonPerMsquared);
        }

        public static Pressure operator /(Pressure a, double b)
        {
            return new Pressure(a.NewtonPerMsquared / b, PressureUnit.NewtonPerMsquared);
        }

        public static Pressure operator *(Pressure a, double b)
        {
            return new Pressure(a.NewtonPerMsquared * b, PressureUnit.NewtonPerMsquared);
        }

        public static Pressure operator *(double b, Pressure a)
        {
            return new Pressure(a.NewtonPerMsquared * b, PressureUnit.NewtonPerMsquared);
        }


        public static double operator *(Pressure a, PerPressure b)
        {
            // Multiplies a Torr value by a per-Torr value; for example, 760 Torr times 0.001 per
            // Torr gives 0.76.
            return a.Torr * b.PerTorr;
        }
        
        public static double operator *(PerPressure a, Pressure b)
        {
            // Gives the same product with the operands swapped.
            return b.Torr * a.PerTorr;
        }

        public static MassPerPressure operator /(Mass a, Pressure b)
        {
            // Declared here because one operand is Pressure. Grams divided by Torr is narrowed to
            // float, and a zero pressure gives an infinite or NaN result.
            return new MassPerPressure((float) (a.g / b.Torr), MassPerPressureUnit.gPerTorr);
        }
        
        public static bool operator <(Pressure a, Pressure b) {
            // Comparing kPascal gives the same order as comparing pascals, because both sides are
            // divided by the same 1000.
            return a.kPascal < b.kPascal;
        }
        
        public static bool operator >(Pressure a, Pressure b) {
            return a.kPascal > b.kPascal;
        }

        public static Force operator *(Pressure pressure, Area area)
        {
            // Multiplies pascals by square metres to give newtons; for example, 2000 Pa on 0.5 m²
            // gives 1000 N.
            return new Force(pressure.NewtonPerMsquared * area.MetersSquared, ForceUnit.N);
        }

        #endregion
    }
}
