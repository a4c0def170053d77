using System;
namespace SeltaVel.Core.DataSources
{
    public class VectorOrArraySource3d : DataSourceAbstract3d
    {
        /// <summary>
        /// Flattens a grid into points with x as the outer loop, so countX 2 and countY 3 give
        /// (0,0), (0,1), (0,2), (1,0) and so on. The counts are exclusive end bounds, not sizes:
        /// startX 1 with countX 3 visits 1 and 2.
        /// </summary>
        public VectorOrArraySource3d(int countX, int countY, Func<int,double> GetX, Func<int,double> GetY, Func<int,int,double> GetZ,
            int startX = 0, int startY = 0)
        {
            for (int ix = startX; ix < countX; ix++)
            {
                for (int iy = startY; iy < countY; iy++)
                {
                    Xs.Add(GetX.Invoke(ix));
                    Ys.Add(GetY.Invoke(iy));
                    Zs.Add(GetZ.Invoke(ix, iy));
                }
            }
        }


    }
}
