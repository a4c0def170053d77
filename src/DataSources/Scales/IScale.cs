/*
 * An axis scale of sample positions, with spacing, element count, and rescaled copies.
 */
namespace SeltaVel.Core.DataSources.Scales
{
    public interface IScale
    {
        double[] Xs { get; }

        double this[ int x ] { get; }

        double Interval { get; }

        int Elements { get; }

        double[] XsScaledBy( double scale );
    }
}
