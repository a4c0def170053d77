/*
 * A PrototypeSystem holding a block's numeric id, custom name and two flags, saved by index 0 to
 * 3. ParseName turns the id and name into a display label.
 */
using System;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public class IdSet : PrototypeSystem
    {
        public static readonly Version ignoreFacesRestrictionLastVersion = new Version(3, 0, 9);

        [Variable(0, "The ID", "The ID")]
        [VariableModifier(SaveModifier.SaveNonDefault, false, true)]
        public VarId Id { get; set; } = new VarId(-1);

        [Variable(1, "The name", "The custom name")]
        [VariableModifier(SaveModifier.SaveNonDefault, true, true)]
        public VarStringName Name { get; set; } = new VarStringName("", 30);

        [Variable(2, "Ignore placeable faces restriction in disconnection check", "If both adjacent blocks have this true, the connection is always considered valid.")]
        [VariableModifier(SaveModifier.SaveNonDefault, false, false)]
        public VarBool IgnoreFacesRestriction { get; set; } = new VarBool(false);

        /// <summary>
        /// Marked DontSave, so this flag stays at its default in saved data.
        /// </summary>
        [VariableModifier(SaveModifier.DontSave, false, true)]
        [Variable(3, "At risk of disconnection", "")]
        public VarBool Endangered { get; set; } = new VarBool(false);

        public IdSet(uint uniqueId) : base(uniqueId)
        {
        }

        /// <summary>
        /// Example: Name "Gate" and Id 5 give "Gate", or "Gate (5)" when forced. An empty name with
        /// Id 5 gives "ID: 5". With neither set, the result comes from ParseAName.
        /// </summary>
        public string ParseName(bool forceIdInclusion = false)
        {
            if (Name.Us != "")
            {
                if (forceIdInclusion && Id.Us != -1) return $"{Name.Us} ({Id.Us})";

                return Name.Us;
            }

            if (Id.Us != -1) return $"ID: {Id.Us}";

            return Name.ParseAName();
        }
    }
}
