/*
 * Base for square heightmap generators. The constructor allocates Heightmap and Gradient at
 * Resolution × Resolution, and subclasses fill Heightmap in Generate. GenerateGradients and Plot
 * then read Heightmap, so Generate must run first or both see only zeros.
 */
using System;
using System.IO;
using SeltaVel.Core.DataSaving;
using SeltaVel.Core.DataSources;
using SeltaVel.Core.Gnuplot;
using SeltaVel.Core.Maths.ExocortexDSPv1p2;

namespace SeltaVel.Core.RenderingVisualisation
{
    public abstract class HeightmapGeneratorAbstract : IHeightmapGenerator
    {

        public int Resolution { get; protected set; }

        public double[,] Heightmap { get; protected set; }

        public double[,] Gradient { get; protected set; }

        public HeightmapGeneratorAbstract(int resolution)
        {
            Resolution = resolution;
            Heightmap = new double[Resolution,Resolution];
            Gradient = new double[Resolution,Resolution];
        }

        public abstract void Generate();

        public void GenerateGradients()
        {
            // Floor for the largest range: a completely flat map divides by 0.0001 and yields
            // zeros rather than dividing by zero.
            double tmax = 0.0001;
            
            for (int x = 0; x < Resolution; x++)
            {
                for (int y = 0; y < Resolution; y++)
                {
                    // The 3×3 neighbourhood is clipped at the borders; for cell (0,0) it covers
                    // only rows 0–1 and columns 0–1.
                    var rmin = Math.Max(0, x - 1);
                    var cmin = Math.Max(0, y - 1);
                    var rmax = Math.Min(Resolution - 1, x + 1);
                    var cmax = Math.Min(Resolution - 1, y + 1);

                    var zmin = double.MaxValue;
                    var zmax = double.MinValue;
                    for (int i = rmin; i <= rmax; i++)
                    {
                        for (int j = cmin; j <= cmax; j++)
                        {
                            zmin = Math.Min(zmin, Heightmap[i, j]);
                            zmax = Math.Max(zmax, Heightmap[i, j]);
                        }
                    }

                    // Local relief is the spread between the highest and lowest values in the
                    // neighbourhood, the cell itself included, so it is never negative.
                    Gradient[x, y] = zmax - zmin;
                    tmax = Math.Max(Gradient[x, y], tmax);
                }
            }

            for (int x = 0; x < Resolution; x++)
            {
                for (int y = 0; y < Resolution; y++)
                {
                    // Afterwards every gradient lies between 0 and 1, and the steepest cell is
                    // exactly 1 unless the map is flat.
                    Gradient[x, y] /= tmax;
                }
            }
        }

        public void Plot()
        {
            // Saves the heightmap under a random file name, using grid indices as both X and Y,
            // then draws it as a black solid 3D scatter on a Resolution × Resolution grid.
            var heightmapData = new DataSaver(Path.GetRandomFileName()).Save(
                new VectorOrArraySource3d(Resolution, Resolution, 
                     c => c, 
                    c => c, (x,y) => Heightmap[x, y] ),
                "XShift", "Com", "C");

            var plot = new Gnu3dScatterPlotInGrid {xDivisions = Resolution, yDivisions = Resolution,
                XLabel = "Position of spot (X) [pixels]", YLabel = "Position of spot (Y) [pixels]"};

   
            plot.SetGrid();



            plot.Plot(
                new Gnu3dScatter("", heightmapData)
                {
                    LineVariant = LineType.Black,
                    DashVariant = DashType.Solid
                });

        }
    }
}
