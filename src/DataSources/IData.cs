/*
 * One-dimensional data over a range from xStart to xEnd, read by x.
 */
namespace SeltaVel.Core.DataSources
{
    public interface IData
    {
        double xStart { get; }

        double xEnd { get; }

        double this[ double x ] { get; }
    }
}
