namespace SeltaVel.Core.Widgets
{
    public enum SaveModifier
    {
        /// <summary>
        /// A disk save skips the setting while it holds its default.
        /// </summary>
        SaveNonDefault,
        DontSave
    }
}
