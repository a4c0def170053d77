namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public enum SaveCriteria
    {
        /// <summary>
        /// CopyPastingOfEverything is the first member and the default criterion.
        /// </summary>
        CopyPastingOfEverything,
        MultiplayerSyncOfChanges,
        SavingOfNonDefaultValues
    }
}
