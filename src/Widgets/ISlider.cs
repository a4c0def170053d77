namespace SeltaVel.Core.Widgets
{
    /// <summary>
    /// The range of a slider setting, used to bring a loaded value back inside it.
    /// </summary>
    public interface ISlider
    {
        float Clamp(float value);
    }
}
