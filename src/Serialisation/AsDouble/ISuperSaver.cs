namespace SeltaVel.Core.Serialisation.AsDouble
{
    /// <summary>
    /// A saver that either writes values out or reads them back, fixed when it is made. No caller
    /// goes through the interface itself.
    /// </summary>
    public interface ISuperSaver
    {
    }
}
