/*
 * Produces a heightmap and its gradient as 2D double arrays at a given resolution, and can plot
 * them.
 */
namespace SeltaVel.Core.RenderingVisualisation
{
    public interface IHeightmapGenerator
    {
        int Resolution { get; }

        double[,] Heightmap { get; }

        double[,] Gradient { get; }

        void GenerateGradients();

        void Generate();

        void Plot();
    }
}
