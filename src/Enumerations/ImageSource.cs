/*
 * An image is either built in or comes from the web.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum ImageSource
    {
        Builtin,
        Web
    }
}
