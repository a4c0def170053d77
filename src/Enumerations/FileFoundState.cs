/*
 * Unchecked until a lookup runs, then Found or NotFound.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum FileFoundState
    {
        Unchecked,
        Found,
        NotFound
    }
}
