/*
 * A blueprint part marked as a sub-object, which adds a name and a persistent index.
 */
using SeltaVel.Core.JsonPlus;

namespace SeltaVel.Core.Blueprints
{
    public class SubBlueprint : AllBlueprint
    {
        public override bool IsSubObject { get { return true; } }
        public string SubObjectName { get; set; }
        public int PersistentSubObjectIndex { get; set; }
    }
}
