namespace SeltaVel.Ftd.LearningMaterial.LearningHelp
{
    public interface ISeeLearningLimitations
    {
        /// <summary>
        /// True when the operation is allowed.
        /// </summary>
        bool This(Operation operation);
    }
}
