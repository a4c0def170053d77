/*
 * Fills a 3D data source from three lists or from Vector3d points, copying each coordinate into
 * its own list.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.DataSources
{
    public class ExpressedDataSource3d : DataSourceAbstract3d
    {
        public ExpressedDataSource3d(List<double> x, List<double> y, List<double>z)
        {
            Xs.AddRange(x);
            Ys.AddRange(y);
            Zs.AddRange(z);
        }

        /// <summary>
        /// Uses unity coordinates
        /// </summary>
        public ExpressedDataSource3d(List<Vector3d> xyz)
        {
            Xs.AddRange(xyz.Select(t => t.x));
            Ys.AddRange(xyz.Select(t => t.y));
            Zs.AddRange(xyz.Select(t => t.z));
        }


        /// <summary>
        /// Swaps the second and third axes, so the point (1, 2, 3) is stored as X 1, Y 3, Z 2.
        /// </summary>
        public ExpressedDataSource3d(List<Vector3d> xyz, bool coordSystem)
        {
            Xs.AddRange(xyz.Select(t => t.x));
            Ys.AddRange(xyz.Select(t => t.z));
            Zs.AddRange(xyz.Select(t => t.y));
        }
    }


    
}
