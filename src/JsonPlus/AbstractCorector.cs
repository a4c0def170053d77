using System;
using System.Collections.Generic;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation;

namespace SeltaVel.Core.JsonPlus
{
    /// <summary>
    ///     An abstract class that offers a few variables that will commonly be used by subclasses.
    /// </summary>
    public abstract class AbstractCorector : ICorrector
    {
        /// <summary>
        /// Candidate replacement types. Subclasses fill this list and choose from it when a type
        /// name cannot be resolved.
        /// </summary>
        protected List<Type> PossibleTypes = new List<Type>();

        public abstract bool EvaluateAType(ref string qualifiedName);
    }
}
