using SeltaVel.Core.Units;
using System;
using UnityEngine;

namespace SeltaVel.Core.Units
{
    /// <summary>
    /// Credit: https://www.thefreedictionary.com/list-of-units-of-measurement.htm
    /// </summary>
    public enum SurfaceAbsorptionUnit
    {
        /// <summary>
        /// grams per square centimetre
        /// </summary>
        gPerCmSquared
    }

   
    //How much a material absorbs water per square centimeter of material
    public class SurfaceAbsorption
    {
        /// <summary>
        /// Water absorbed per unit surface, stored in grams per square centimetre.
        /// </summary>
        public double gPerCmSquared { get; private set; }

        public SurfaceAbsorption(double t, SurfaceAbsorptionUnit unit)
        {
            switch (unit)
            {
                case SurfaceAbsorptionUnit.gPerCmSquared:
                    gPerCmSquared = t;
                    return;

                default:
                    new NotImplementedException("This surface absorption unit is not supported");
                    break;
            }
        }

        /// <summary>
        /// The area is read in cm² to match the stored unit. Example: 0.01 g/cm² over 100 cm² gives
        /// 1 g.
        /// </summary>
        public static Mass operator *(SurfaceAbsorption A, Area Area)
        {
            return new Mass(A.gPerCmSquared * Area.CmSquared, MassUnit.g);
        }
    }
}
