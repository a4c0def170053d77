using System;
namespace SeltaVel.Core.DataSources
{
    public class VectorOrArraySource : DataSourceAbstract
    {
        /// <summary>
        /// Calls GetX and GetY for each index from 0 to count−1 and pairs their results; a count of
        /// zero or less gives an empty source.
        /// </summary>
        public VectorOrArraySource(int count, Func<int,double> GetX, Func<int,double> GetY)
        {
            for (int i = 0; i < count; i++)
            {
                Xs.Add(GetX.Invoke(i));
                Ys.Add(GetY.Invoke(i));
            }
        }
    }
}
