using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Handy.Collisions
{
    /// <summary>
    /// The warnings in force; a warning is dropped once the game time passes its expiry.
    /// </summary>
    public class CollisionWarningCollection
    {
        public readonly List<CollisionWarning> Warnings = new List<CollisionWarning>();

        public void CullOldWarnings()
        {
            Warnings.RemoveAll(w => w.ExpiryGameTime < Time.time);
        }

        public void AddWarning(CollisionWarning warning)
        {
            Warnings.Add(warning);
        }
    }
}
