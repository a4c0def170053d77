/*
 * Represents a price stored in pounds, with a million-pound view derived by scaling; the
 * constructor converts from either unit and throws NotSupportedException for any other, and
 * addition, subtraction and scalar multiplication all work in pounds.
 */
using UnityEngine;

namespace SeltaVel.Core.Units
{
    public enum PriceUnit
    {
        
        Pounds,

        MillionPounds
    }

   
    public struct Price
    {
        /// <summary>
        /// In pounds
        /// </summary>
        public double Pounds { get; private set; }

        public double MillionPounds
        {
            get { return Pounds * 0.000001; }
        }

        public Price(double a, PriceUnit unit = PriceUnit.Pounds)
            : this()
        {
            switch (unit)
            {
                case PriceUnit.Pounds:
                    Pounds = a;
                    break;
                case PriceUnit.MillionPounds:
                    // 2.5 million pounds is stored as 2500000 pounds and reads back as 2.5 through
                    // MillionPounds.
                    Pounds = a * 1000000;
                    break;
                default:
                    throw new System.NotSupportedException("price  unit not supported");
            }
        }

        public static Price operator +(Price a, Price b)
        {
            return new Price(a.Pounds + b.Pounds);
        }

        public static Price operator -(Price a, Price b)
        {
            return new Price(a.Pounds - b.Pounds);
        }

        public static Price operator*(Price a, double b)
        {
            return new Price(a.Pounds * b);
        }
    }
}
