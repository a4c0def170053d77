/*
 * Estimates the saturation vapour pressure of water from a temperature in three independent ways,
 * each returning a Pressure in its own unit: mmHg, torr or mbar. The methods share no state, and
 * the caller picks one.
 */
using SeltaVel.Core.Units;
using UnityEngine;
using System;

namespace SeltaVel.Core.Units
{
    // This is from
    //http://www.engineeringtoolbox.com/air-vapor-saturation-pressure-d_771.html
    public static class WaterSaturationVaporPressure
    {
        public static Pressure ExponentialLowAccuracyEquation(Temperature temperature)
        {
            //4% all temperatures
            //5O-100 : 8%

            var a = 20.386f - 5132f / (float)temperature.Kelvin;

            // The exponent is evaluated in float: at 300 K it is 20.386 − 17.107 ≈ 3.279, giving
            // about 26.6 mmHg.
            var p = Mathf.Exp(a);

            return new Pressure(p, PressureUnit.mmHg);
        }

        #region Antione Equation

        //From wikipedia
        public static Pressure AntoineEquation(Temperature T)
        {
            //Table is for torr
            double A = 8.07131;
            double B = 1730.63;
            double C = 233.426;

            // Above 99 °C a second coefficient set is used; at 100 °C the exponent is 8.14019 −
            // 1810.94/344.485 ≈ 2.883, about 764 torr.
            if (T.Celsuis > 99)
            {
                A = 8.14019;
                B = 1810.94;
                C = 244.485;
            }

            var Num1 = (A - B / (C + (T.Celsuis)));


            var valueTorr = Math.Pow(10, Num1);

            return new Pressure((float) valueTorr, PressureUnit.Torr);
        }

        #endregion Antione Equation

        #region From Internet

        // From the internet
        public static Pressure FromMoistureControlInSealedPackage(Temperature TT)
        {
            var T = TT.Kelvin;

            var Num1 = -7.90298 * (373.16 / T - 1);
            var Num2 = 5.02808 * Math.Log10(373.16 / T);
            var Num3 = -1.3816e-7 * (Math.Pow(10, 11.344 * (1 - T / 373.15)) - 1);
            var Num4 = 0.0081328 * (Math.Pow(10, -3.49149 * (373.15 / T - 1)) - 1);
            var Num5 = Math.Log10(1013.246);

            // The five terms are summed as a base-10 logarithm; at a Kelvin value of 373.16 all
            // but the last are nearly zero, so the result is close to 1013.246 mbar.
            var num6 = Num1 + Num2 + Num3 + Num4 + Num5;
            num6 = Math.Pow(10, num6);

            return new Pressure((float) num6, PressureUnit.mbar);
        }

        #endregion From Internet
    }
}
