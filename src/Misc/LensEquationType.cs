/*
 * Lens projection models, with Gnomonical as the zero default.
 */
namespace SeltaVel.Core.Misc
{
    public enum LensEquationType
    {
        Gnomonical,
        Stereographic,
        Equidistant,
        EquisolidAngle
    }
}
