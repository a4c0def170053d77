using SeltaVel.Core.Units;
using System;
using UnityEngine;

namespace SeltaVel.Core.Units
{
    /// <summary>
    /// Credit: https://www.thefreedictionary.com/list-of-units-of-measurement.htm
    /// </summary>
    public enum DStarUnit
    {
        /// <summary>
        /// centimetres root hertz per watt
        /// </summary>
        Cm_SqrtHz_PerWatt,

        /// <summary>
        /// metres per root hertz per watt
        /// </summary>
        M_SqrtHz_PerWatt,
    }

    /// <summary>
    /// D* (or Dstar) is a standard metric for the specific detectivity of photodetector devices or specific detectivity.
    /// </summary>
    public struct DStar
    {
        /// <summary>
        /// The base is cm·√Hz/W. Example: 1e10 cm·√Hz/W reads as 1e8 in metre units.
        /// </summary>
        public double MSqrtHzPerWatt => CmSqrtHzPerWatt / 100;

        /// <summary>
        /// The setter is public, so the value can be changed after construction.
        /// </summary>
        public double CmSqrtHzPerWatt { get; set; }

        /// <summary>
        /// Metre input is scaled by 100 into the centimetre base.
        /// </summary>
        public DStar(double v, DStarUnit unit = DStarUnit.Cm_SqrtHz_PerWatt)
            : this()
        {
            switch (unit)
            {
                case DStarUnit.Cm_SqrtHz_PerWatt:
                    CmSqrtHzPerWatt = v;
                    break;
                case DStarUnit.M_SqrtHz_PerWatt:
                    CmSqrtHzPerWatt = v * 100;
                    break;
                default:
                    new NotSupportedException("DStar unit not supported");
                    break;
            }
        }
    }
}
