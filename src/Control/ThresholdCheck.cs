namespace SeltaVel.Core.Control
{
    /// <summary>
    /// Whether a controller may be used. It starts Okay, so the PID controller runs until the
    /// owner says otherwise.
    /// </summary>
    public class ThresholdCheck
    {
        public bool Okay { get; set; } = true;
    }
}
