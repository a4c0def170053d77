/*
 * Records at most one flagged object and one flagged Guid for the tutorial. Values are written
 * through one interface and queried through the other.
 */
using UnityEngine;

namespace SeltaVel.Ftd.LearningMaterial.LearningHelp
{
    public class Flags : ISetLearningFlags, ISeeLearningFlags
    {

        object _flaggedItem;
        /// <summary>
        /// Setting an object leaves any flagged Guid in place; only None clears both.
        /// </summary>
        void ISetLearningFlags.ThisObject(object def)
        {
            _flaggedItem = def;
        }
        void ISetLearningFlags.None()
        {
            _flaggedItem = null;
            _flaggedGuid = System.Guid.Empty;
        }

        bool ISeeLearningFlags.ThisObject(object def)
        {
            // Compares references, so a null flag matches a null argument.
            return _flaggedItem == def;
        }

        bool ISeeLearningFlags.ThisObject_NotByReference(object def)
        {
            // Never matches when either side is null; otherwise it defers to the flagged object's
            // Equals.
            if (_flaggedItem == null || def == null)
                return false;

            return _flaggedItem.Equals(def);
        }

        System.Guid _flaggedGuid = System.Guid.Empty;

        void ISetLearningFlags.ThisGuid(System.Guid def)
        {
            _flaggedGuid = def;
        }
        bool ISeeLearningFlags.ThisGuid(System.Guid def)
        {
            // An empty Guid means nothing is flagged, so asking about Guid.Empty returns false.
            if (_flaggedGuid == System.Guid.Empty)
                return false;

            return _flaggedGuid == def;
        }
    }
}
