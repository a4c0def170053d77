/*
 * Holds the outcomes for one verification Guid, grouped by game version and, within a version, by
 * reporting author. Each author has one entry, which is overwritten on each report. Lookups create
 * missing levels on demand, and only the latest version decides pass or fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Requirements.IntegrationTests.GlobalDatabase
{
    public class MasterResult
    {
        public class VersionResult
        {
            /// <summary>
            /// Keyed by author Guid, so a second report from the same author replaces the first
            /// rather than adding a run.
            /// </summary>
            public Dictionary<Guid, ReporterResult> ResultsByUser = new Dictionary<Guid, ReporterResult>();
            public class ReporterResult
            {
                public DateTime LatestDate;
                public bool Pass;
                public string Comment;
            }

            public int Passes => ResultsByUser.Values.Count(t => t.Pass);
            public int Fails => ResultsByUser.Values.Count(t => !t.Pass);
            /// <summary>
            /// Counts distinct authors, not reports: two authors, one passing and one failing, give
            /// Passes 1, Fails 1, Runs 2.
            /// </summary>
            public int Runs => Passes + Fails;
            public List<string> Comments => ResultsByUser.Values.Select(t => t.Comment).ToList();

            public ReporterResult GetUserResult(Guid authorId)
            {
                ReporterResult result;
                if (!ResultsByUser.TryGetValue(authorId, out result))
                {
                    result = new ReporterResult();
                    ResultsByUser[authorId] = result;
                }
                return result;
            }
            public bool IsFailed()
            {
                return Fails > 0;
            }
            /// <summary>
            /// An empty version with no authors is neither failed nor passed, and a single failing
            /// author makes the version failed whatever the passes.
            /// </summary>
            public bool IsPassed()
            {
                return (Fails == 0) && Passes > 0;
            }

        }

        // Private, so the JSON serialiser saves it only when marked.
        [JsonProperty]
        private Dictionary<Version, VersionResult> ResultsByVersion = new Dictionary<Version, VersionResult>();
        public VersionResult GetVersionResult(Version version)
        {
            VersionResult result;
            if (!ResultsByVersion.TryGetValue(version, out result))
            {
                result = new VersionResult();
                ResultsByVersion[version] = result;
            }
            return result;
        }

        public VersionResult GetLatestVersion()
        {
            var latestV = new Version(0, 0, 0, 0);
            VersionResult latestResult = null;
            foreach (var result in ResultsByVersion)
            {
                if (result.Key >= latestV)
                {
                    latestResult = result.Value;
                    latestV = result.Key;
                }
            }
            return latestResult;
        }

        /// <summary>
        /// Summarises the latest version only, adding one PASS or FAIL line per author with that
        /// author's comment.
        /// </summary>
        public string GetResultString()
        {
            var latest = GetLatestVersion();
            string text = $"{latest.Passes} passes and {latest.Fails}";
            foreach (var result in latest.ResultsByUser.Values)
            {
                text += "\n" + (result.Pass ? "PASS" : "FAIL") + ":" + result.Comment;
            }
            return text;
        }
    }
}
