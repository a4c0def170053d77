using System.Linq;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.JsonPlus
{
    /// <summary>
    ///     A corrector that replaces types that cannot be found with one of the implementers of the given interfaces.
    /// </summary>
    public class ByInterface : AbstractCorector
    {
        /// <summary>
        /// Returns this, so several interfaces can be added in one chain.
        /// </summary>
        public ByInterface AddInterfaceTypes<T>()
        {
            PossibleTypes.AddRange(Mirror.GetAllOfInterface<T>());
            return this;
        }

        public override bool EvaluateAType(ref string qualifiedName)
        {
            // example : DataObject.BlockCarrierMemberData`1[[DataObject.BlockCarrierMemberData`1[[Builder.BlockRing]], Assembly...   ,

            string[] components = qualifiedName.Split(',');
            string fqn = components[0];
            string className = fqn.Split('.').Last();

            // We need to find a better type
            var foundType = System.Type.GetType(qualifiedName);

            // Only names that fail to resolve are replaced. The return value tells the caller
            // whether qualifiedName was changed.
            if (foundType == null)
            {
                // To reach past this block, the typename data will need to be adjusted. We try to use the name to reduce errors, but we will take any implementer at random.
                var type = PossibleTypes.FirstOrDefault(t => t.Name == className) ?? PossibleTypes[0];
                // Keeps only the simple assembly name, e.g. "Game.Block,Game", without version or
                // key parts.
                string replacement = type.FullName + "," + type.Assembly.FullName.Split(',').First();
                AdvLogger.LogInfo("Replacing " + qualifiedName + " with " + replacement);

                qualifiedName = replacement;
                return true;
            }

            return false;
        }
    }
}
