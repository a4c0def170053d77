/*
 * Holds one verification's ID and the requirement types it covers. On Pass or Fail it marks itself
 * resolved and records one result per type in the given database, all with the same ID and text.
 */
using System;
using Requirements.IntegrationTests;
using Requirements.IntegrationTests.GameData;

namespace SeltaVel.Core.IntegrationTests.Verifiables
{
    /// <summary>
    /// Each verification data point contains
    ///
    /// A guid (which can also be considered a step index)
    /// 
    /// Requirement type
    /// 
    /// Mark pass/Mark failed
    /// </summary>
    public class Verification
    {
        public Guid VerificationId { get; }
        public Type[] RequirementsVerified { get; }

        public bool Resolved = false;

        public Verification(Guid id, Type[] requirementsVerified)
        {
            this.VerificationId = id;
            this.RequirementsVerified = requirementsVerified;
        }

        public void Fail(IPersonalTestResultDatabase personalDatabase, IGame game, string failText)
        {
            // Resolved is set even when there are no types to record, so a null array still counts
            // as resolved; nothing here stops a second resolution.
            Resolved = true;
            if (RequirementsVerified != null)
            {
                for (int i = 0; i < RequirementsVerified.Length; i++)
                {
                    personalDatabase.RecordFail(VerificationId, game, RequirementsVerified[i], failText);
                }
            }
        }

        public void Pass(IPersonalTestResultDatabase personalDatabase, IGame game, string passText)
        {
            Resolved = true;
            if (RequirementsVerified != null)
            {
                for (int i = 0; i < RequirementsVerified.Length; i++)
                {
                    personalDatabase.RecordPass(VerificationId, game, RequirementsVerified[i], passText);
                }
            }
        }
    }
}
