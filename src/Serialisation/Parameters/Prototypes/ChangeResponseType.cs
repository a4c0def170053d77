/*
 * How far a change response reaches: none, all, or local only.
 */
namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public enum ChangeResponseType
    {
        None,
        All,
        LocalOnly
    }
}
