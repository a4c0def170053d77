namespace SeltaVel.Ftd.LearningMaterial.LearningHelp
{
    /// <summary>
    /// Marks the object or guid the tutorial is pointing at; None clears both.
    /// </summary>
    public interface ISetLearningFlags
    {
        void ThisObject(object def);
        void None();
        void ThisGuid(System.Guid def);
    }
}
