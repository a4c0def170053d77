/*
 * Represents a conductance held in one base unit, with the gram-per-year-per-torr view derived by
 * a fixed factor of 25330 in both directions. Scalar multiplication and addition stay in the base
 * unit, and multiplying by a Time gives the mass passed per unit pressure over that time.
 */
using SeltaVel.Core.Units;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.Units
{
    public enum ConductanceUnit
    {
        /// <summary>
        /// for units of conductance
        /// </summary>
        WaterVaporDensityCubicCentimeter_Per_SecTorr,

        /// <summary>
        /// for units of conductance
        /// </summary>
        Grams_Per_YearTorr,
    }

    public struct Conductance
    {
        [JsonProperty] public double WaterVaporDensityCubicCentimeter_Per_SecTorr { get; private set; }

        /// <summary>
        /// 1 base unit reads as 25330 g/(year·Torr); the constructor divides by the same factor.
        /// </summary>
        public double Grams_Per_YearTorr => WaterVaporDensityCubicCentimeter_Per_SecTorr * 25330;

        public Conductance(double t, ConductanceUnit unit)
            : this()
        {
            switch (unit)
            {
                case ConductanceUnit.WaterVaporDensityCubicCentimeter_Per_SecTorr:
                    WaterVaporDensityCubicCentimeter_Per_SecTorr = t;
                    break;
                case ConductanceUnit.Grams_Per_YearTorr:
                    WaterVaporDensityCubicCentimeter_Per_SecTorr = t / 25330;
                    break;
                default:
                    new System.NotImplementedException("This conductance unit is not supported");
                    break;
            }
        }

        public static Conductance operator *(double d, Conductance C)
        {
            // Scalar multiplication works in the base unit and is provided for both operand
            // orders.
            return new Conductance(C.WaterVaporDensityCubicCentimeter_Per_SecTorr * d, 
                ConductanceUnit.WaterVaporDensityCubicCentimeter_Per_SecTorr);
        }

        public static Conductance operator *(Conductance C, double d)
        {
            return new Conductance(C.WaterVaporDensityCubicCentimeter_Per_SecTorr * d,
                ConductanceUnit.WaterVaporDensityCubicCentimeter_Per_SecTorr);
        }

        public static Conductance operator +(Conductance A, Conductance B)
        {
            return new Conductance(A.WaterVaporDensityCubicCentimeter_Per_SecTorr + 
                B.WaterVaporDensityCubicCentimeter_Per_SecTorr, ConductanceUnit.WaterVaporDensityCubicCentimeter_Per_SecTorr);
        }

        public static MassPerPressure operator *(Conductance a, Time b)
        {
            // Grams per year per torr times years gives grams per torr, narrowed to float; 2 base
            // units over 0.5 years yields 25330 g/Torr.
            return new MassPerPressure((float)(a.Grams_Per_YearTorr * b.Years), MassPerPressureUnit.gPerTorr);
        }
    }
}
