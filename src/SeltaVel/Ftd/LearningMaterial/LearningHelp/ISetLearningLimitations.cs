namespace SeltaVel.Ftd.LearningMaterial.LearningHelp
{
    /// <summary>
    /// Bans an operation for the tutorial; None lifts every ban.
    /// </summary>
    public interface ISetLearningLimitations
    {
        void This(Operation operationToStop);
        void None();
    }
}
