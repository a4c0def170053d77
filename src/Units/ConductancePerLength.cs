/*
 * Holds a water-vapour conductance per unit length in cubic centimetres per
 * centimetre-second-torr. Multiplying by a Length from either side uses the length in centimetres
 * to give a Conductance in cubic centimetres per second-torr, and scaling by a double returns a
 * new instance. Being a class, each operator allocates a fresh object and reads its operand's
 * property, so a null operand raises NullReferenceException.
 */
using System;
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
    public class ConductancePerLength
    {
        /// <summary>
        /// JsonProperty lets Newtonsoft.Json write and read this property despite its private
        /// setter.
        /// </summary>
        [JsonProperty]
        public double WaterVaporDensityCubicCentimeter_Per_CentimeterSecTorr { get; private set; }

        public ConductancePerLength(double t, ConductancePerLengthUnit unit)
        {
            switch (unit)
            {
                case ConductancePerLengthUnit.WaterVaporDensityCubicCentimeter_Per_CentimeterSecTorr:
                    WaterVaporDensityCubicCentimeter_Per_CentimeterSecTorr = t;
                    break;
                default:
                    new NotImplementedException("This conductance per length unit is not supported");
                    break;
            }
        }

        /// <summary>
        /// For example 2 per centimetre times a 50 cm length gives a conductance of 100.
        /// </summary>
        public static Conductance operator *(ConductancePerLength C, Length L)
        {
            return new Conductance(C.WaterVaporDensityCubicCentimeter_Per_CentimeterSecTorr*L.Cm,
                ConductanceUnit.WaterVaporDensityCubicCentimeter_Per_SecTorr);
        }

        public static Conductance operator *(Length L, ConductancePerLength C)
        {
            return new Conductance(C.WaterVaporDensityCubicCentimeter_Per_CentimeterSecTorr*L.Cm,
                ConductanceUnit.WaterVaporDensityCubicCentimeter_Per_SecTorr);
        }

        public static ConductancePerLength operator *(ConductancePerLength C, double d)
        {
            return new ConductancePerLength(C.WaterVaporDensityCubicCentimeter_Per_CentimeterSecTorr*d,
                ConductancePerLengthUnit.WaterVaporDensityCubicCentimeter_Per_CentimeterSecTorr);
        }

        public static ConductancePerLength operator *(double d, ConductancePerLength C)
        {
            return new ConductancePerLength(C.WaterVaporDensityCubicCentimeter_Per_CentimeterSecTorr*d,
                ConductancePerLengthUnit.WaterVaporDensityCubicCentimeter_Per_CentimeterSecTorr);
        }

        /// <summary>
        /// Dividing by zero follows double rules and gives infinity or NaN.
        /// </summary>
        public static ConductancePerLength operator /(ConductancePerLength C, double d)
        {
            return new ConductancePerLength(C.WaterVaporDensityCubicCentimeter_Per_CentimeterSecTorr/d,
                ConductancePerLengthUnit.WaterVaporDensityCubicCentimeter_Per_CentimeterSecTorr);
        }
    }
}
