namespace SeltaVel.Core.DataSources
{
    /// <summary>
    /// Two points with the same Y, so a plot shows a flat segment from xMin to xMax.
    /// </summary>
    public class DummyData : DataSourceAbstract
    {
        /// <summary>
        /// A straight line from xMin to xMax at yVal. 
        /// </summary>
        public DummyData(double xMin, double xMax, double yVal)
        {
            Xs.Add(xMin);
            Xs.Add(xMax);
            Ys.Add(yVal);
            Ys.Add(yVal);
        }
    }

    public class DummyWavelengthData : DataSourceAbstract
    {
        /// <summary>
        /// A straight line at yVal(0). 
        /// </summary>
        public DummyWavelengthData(double yVal)
        {
            // Fixed X range of 0 to 10000 for the two points.
            Xs.Add(0);
            Xs.Add(10000);
            Ys.Add(yVal);
            Ys.Add(yVal);
        }
    }


}
