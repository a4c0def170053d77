namespace SeltaVel.Core.Maths.ExocortexDSPv1p2
{
    /// <summary>
    /// A double-precision complex number; Re and Im are public fields so array elements can be
    /// changed in place.
    /// </summary>
    public struct Complex
    {
        public double Re;
        public double Im;

        public Complex(double re, double im)
        {
            Re = re;
            Im = im;
        }

        public static Complex operator *(Complex a, double f)
        {
            return new Complex(a.Re * f, a.Im * f);
        }
    }
}
