/*
 * The x and y range bounds of three-dimensional data.
 */
namespace SeltaVel.Core.DataSources
{
    public interface IData3d
    {
        double xStart { get; }

        double xEnd { get; }

        double yStart { get; }

        double yEnd { get; }
    }
}
