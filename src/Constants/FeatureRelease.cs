/*
 * Gates features by label. LabelRelease registers a Lock under the lower-cased label. IsReleased
 * returns Released when the game version has reached the lock's version or the branch from
 * GetBranch is listed, and also whenever Aux.IsDebugBuild returns true. It returns NotLocked for
 * labels that were never registered and Locked otherwise.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;

namespace SeltaVel.Core.Constants
{
    public static class FeatureRelease
    {
        public class Lock
        {
            public Version VersionUnlockedAt { get; }
            public string[] BranchesUnlocked { get; }

            public Lock(Version versionUnlockedAt, params string[] branches)
            {
                VersionUnlockedAt = versionUnlockedAt;
                BranchesUnlocked = branches;
            }

            public bool Check(Version gameVersion, string betaBranch)
            {
                if (VersionUnlockedAt <= gameVersion)
                {
                    return true;
                }

                for (int i = 0; i < BranchesUnlocked.Length; i++)
                {
                    if (BranchesUnlocked[i].Equals(betaBranch, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        private static Dictionary<string, Lock> ReleaseNames = new Dictionary<string, Lock>();
        /// <summary>
        /// Replaceable so that IsReleased sees the actual branch; the default reports "public".
        /// </summary>
        public static Func<string> GetBranch = () => "public";
        
        /// <summary>
        /// The first registration wins: a later call with the same label in any letter case is
        /// ignored.
        /// </summary>
        public static void LabelRelease(string label, Lock version)
        {
            if (!ReleaseNames.ContainsKey(label.ToLower()))
            {
                ReleaseNames[label.ToLower()] = version;
            }
        }

        public static ReleaseState IsReleased(string label)
        {
            // A null, empty or whitespace-only label counts as released, so features without a
            // label are always available.
            if (string.IsNullOrEmpty(label) ||
                string.IsNullOrWhiteSpace(label))
                return ReleaseState.Released;

            if (!ReleaseNames.TryGetValue(label.ToLower(), out Lock found))
            {
                return ReleaseState.NotLocked;
            }

            if (Aux.IsDebugBuild() || found.Check(Get.Game.GetAsVersionObject(), GetBranch()))
            {
                return ReleaseState.Released;
            }

            return ReleaseState.Locked;
        }

        /// <summary>
        /// True for both Released and NotLocked; only Locked gives false.
        /// </summary>
        public static bool NotLocked(string label)
        {
            return IsReleased(label) != ReleaseState.Locked;
        }

        public static bool IsLocked(string label)
        {
            return IsReleased(label) == ReleaseState.Locked;
        }
    }
}
