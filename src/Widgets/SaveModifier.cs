namespace SeltaVel.Core.Widgets
{
    public enum SaveModifier
    {
        /// <summary>
        /// A disk save skips the setting while it holds its default.
        /// </summary>
        SaveNonDefault,
        DontSave,
        /// <summary>
        /// A disk save writes the setting even when it holds its default.
        /// </summary>
        SaveAlways
    }
}
