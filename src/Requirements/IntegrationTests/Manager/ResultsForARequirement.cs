/*
 * Judges a requirement from the latest-version results of its steps, as attached by
 * GlobalTestResultDatabase.GetResultsFor.
 */
using System.Collections.Generic;
using System.Linq;
using Requirements.IntegrationTests.GlobalDatabase;

namespace Requirements.IntegrationTests.Manager
{
    public class ResultsForARequirement
    {
        public List<StepResultsForARequirement> StepResults = new List<StepResultsForARequirement>();
        /// <summary>
        /// Steps without results are skipped, so one failing step that has results is enough for
        /// true.
        /// </summary>
        public bool IsFailed()
        {
            foreach (var t in StepResults.Where(t => t.HasResults))
            {
                var latest = t.MasterResults.GetLatestVersion();
                if (latest.IsFailed())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Stricter than !IsFailed: every step must have results and a passed latest version. An
        /// empty step list gives true.
        /// </summary>
        public bool IsPassed()
        {
            foreach (var t in StepResults)
            {
                if (!t.HasResults)
                {
                    return false;
                }

                var latest = t.MasterResults.GetLatestVersion();
                if (!latest.IsPassed())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Steps without results, or whose latest version has no authors, count as not passed.
        /// </summary>
        public int PassCount()
        {
            int count = 0;
            foreach (var t in StepResults)
            {
                if (!t.HasResults)
                {
                    continue;
                }
                var latest = t.MasterResults.GetLatestVersion();
                if (latest.IsPassed())
                {
                    count++;
                }
            }
            return count;
        }
    }
}
