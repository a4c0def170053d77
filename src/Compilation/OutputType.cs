/*
 * Selects whether compilation produces a DLL or an executable.
 */
namespace SeltaVel.Core.Compilation
{
    public enum OutputType
    {
        Dll,
        Exe
    }
}
