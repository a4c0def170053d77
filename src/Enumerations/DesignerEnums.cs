/*
 * The design save format, Es2 or individual JSON, and the designer access level.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum DesignSaveMethod
    {
        Es2,
        InvididualJson
    }

    public enum DesignerOptions
    {
        Off,
        Limited,
        MultiplayerDesigner,
        FullDesigner
    }
}
