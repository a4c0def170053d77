/*
 * Saves a data source with axis descriptions. xMul defaults to 1.
 */
using SeltaVel.Core.DataSources;

namespace SeltaVel.Core.DataSaving
{
    public interface IDataSaver
    {
        SavedData Save( IDataSource source, string xDescription, string yDescription, double xMul = 1.0 );
    }
}
