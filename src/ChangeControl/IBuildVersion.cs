/*
 * Records new builds for a version of type T and looks up the build for a version.
 */
namespace SeltaVel.Core.ChangeControl
{
    public interface IBuildVersion<T>
    {
        void NewBuildMade(T v);

        int GetBuildForVersion( T v );
    }
}
