namespace SeltaVel.Core.Serialisation.AsDouble
{
    /// <summary>
    /// A saver that either writes values out or reads them back, fixed when it is made.
    /// </summary>
    public interface ISuperSaver
    {
        bool Writing { get; }
    }
}
