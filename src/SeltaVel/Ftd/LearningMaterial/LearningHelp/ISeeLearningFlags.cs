namespace SeltaVel.Ftd.LearningMaterial.LearningHelp
{
    /// <summary>
    /// Asks whether an object or guid is the one the tutorial flagged.
    /// </summary>
    public interface ISeeLearningFlags
    {
        bool ThisObject(object def);
        bool ThisObject_NotByReference(object def);
        bool ThisGuid(System.Guid def);
    }
}
