/*
 * Keeps a set of banned operations. The setter interface adds or clears bans, NotThis lifts a
 * single ban, and the query interface reports whether an operation is still allowed.
 */
using System.Collections.Generic;

namespace SeltaVel.Ftd.LearningMaterial.LearningHelp
{
    public class LearningLimitations : ISetLearningLimitations, ISeeLearningLimitations
    {
        HashSet<Operation> _bannedOperations = new HashSet<Operation>();

        void ISetLearningLimitations.This(Operation operationToStop)
        {
            // Banning twice stores the operation once, so a single NotThis lifts it.
            _bannedOperations.Add(operationToStop);
        }
        void ISetLearningLimitations.None()
        {
            _bannedOperations.Clear();
        }
        public void NotThis(Operation operationToAllow)
        {
            _bannedOperations.Remove(operationToAllow);
        }
        bool ISeeLearningLimitations.This(Operation operation)
        {

            // Returns true when the operation is allowed, meaning it is not in the banned set.
            return !_bannedOperations.Contains(operation);
        }
    }
}
