/*
 * Allows each distinct log hash once, because HashSet.Add returns true only on first insertion.
 */
using System.Collections.Generic;


namespace SeltaVel.Core.Logger.Consumers
{
    public class DecideWhenToEmail
    {
        private readonly HashSet<int> _alreadyDone = new HashSet<int>();

        public bool DecideWhetherToUseEmail(int hashOfLog)
        {
            return _alreadyDone.Add(hashOfLog);
        }
    }
}
