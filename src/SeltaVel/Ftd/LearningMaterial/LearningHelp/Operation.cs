namespace SeltaVel.Ftd.LearningMaterial.LearningHelp
{
    /// <summary>
    /// The operations a tutorial can ban. The game names them; nothing in this library does.
    /// </summary>
    public enum Operation
    {
    }
}
