namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public enum SaveCriteria
    {
        /// <summary>
        /// CopyPastingOfEverything is the first member and the default criterion.
        /// </summary>
        CopyPastingOfEverything,
        MultiplayerSyncOfChanges,
        SavingOfNonDefaultValues,
        /// <summary>
        /// A full save: every setting is written. Var.SyncedChange loads it as it loads
        /// SavingOfNonDefaultValues, but PrototypeSystem.Load does not reset to defaults first.
        /// </summary>
        Saving
    }
}
