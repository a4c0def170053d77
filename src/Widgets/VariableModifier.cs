using System;

namespace SeltaVel.Core.Widgets
{
    /// <summary>
    /// The save rules of a setting: when a disk save writes it, whether copy-paste carries it and
    /// whether multiplayer sync sends it. A setting without one counts as (SaveNonDefault, true,
    /// true).
    /// </summary>
    public class VariableModifier : Attribute
    {
        public SaveModifier Save { get; }
        public bool CopyPaste { get; }
        public bool Sync { get; }

        public VariableModifier(SaveModifier save, bool copyPaste, bool sync)
        {
            Save = save;
            CopyPaste = copyPaste;
            Sync = sync;
        }
    }
}
