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
        /// Only PackageManager tests for it, alongside SavingOfNonDefaultValues. Var.SyncedChange
        /// throws on it, and PrototypeSystem.Load does not reset to defaults first.
        /// </summary>
        Saving
    }
}
