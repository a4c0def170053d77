/*
 * Why a change function runs, from Initial at 0 to Misc at 5.
 */
namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    //Used by change functions
    public enum ChangeFunctionCallType
    {
        Initial,
        Load,
        Paste,
        Sync,
        VariableUpdate,
        Misc,
    }
}
