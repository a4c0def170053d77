/*
 * Base for scales: one X array with index access, an element count, and a spacing that subclasses
 * set.
 */
namespace SeltaVel.Core.DataSources.Scales
{
    public abstract class ScaleAbstract : IScale
    {
        public double[] Xs
        {
            get; protected set;
        }

        public double this[int x]
        {
            get { return Xs[x]; }
        }

        public double Interval
        {
            get; protected set;
        }

        public int Elements
        {
            get
            {
                return Xs.Length;
            }
        }
        
        /// <summary>
        /// Returns a new scaled copy and leaves Xs unchanged, e.g. [1, 2] scaled by 3 gives [3, 6].
        /// </summary>
        public double[] XsScaledBy(double scale)
        {
            double[] toReturn = new double[Elements];
            for (int i = 0; i < Elements; i++)
                toReturn[i] = Xs[i] * scale;
            return toReturn;
        }
    }
}
