/*
 * Tests cover the ConfigurationManagement change log, which is filled from patch-note files by
 * LogReader or from code by Adder subclasses, and a BuildVersion counter kept in a JSON file. The
 * change log is a shared singleton, so each test that uses it calls ResetForTesting at its start
 * and end. The first test also shows how parse errors are logged and how the version, type and tag
 * filters decide what GetSelected returns.
 */
using System;
using System.IO;
using System.Linq;
using SeltaVel.Core.ChangeControl;
using SeltaVel.Core.Logger;
using Xunit;

namespace SeltaVel.Core.Tests.Universe
{
    public class ChangeControlTests : UniverseWorld
    {
        /// <summary>
        /// Constructing this registers its changes. The strings after the change type pair up as
        /// tag then description, giving two Fix changes under version 7.1 with its release date.
        /// </summary>
        private class Notes : Adder
        {
            public override V Version => new V(7, 1);
            public override DateTime ReleaseDate => new DateTime(2021, 3, 4);

            public override void Green()
            {
                Add(ChangeType.Fix, "Radar", "Range shown right", "Sonar", "No more pings at rest");
            }
        }

        [Fact]
        public void PatchNoteFilesAreReadPerVersionAndShownThroughTheFilters()
        {
            ConfigurationManagement notes = ConfigurationManagement.Instance;
            notes.ResetForTesting();
            string folder = Path.Combine(Dir, "notes");
            Directory.CreateDirectory(folder);
            // Only the following lines count as changes: the header line and the blank line add
            // nothing. "removed" is still read as Remove. "Nonsense" logs a parse error, yet the
            // line is kept as an Add. The one-letter tag "X" is refused, so five changes are
            // stored in all, counting the one from 1.3.
            File.WriteAllLines(Path.Combine(folder, "1.2.3.txt"), new[]
            {
                "Version 1.2.3, the big one",
                "Add | Ships | New hull shapes",
                "",
                "removed | UI | Old menu bar",
                "Fix | Ships | Sinking on load",
                "Nonsense | UI | Something odd",
                "Fix | X | Tag too short",
            });
            File.WriteAllText(Path.Combine(folder, "1.3.txt"), "Change | Guns | Faster reloads");
            // Neither this name nor the .md file is read as a version; only 1.2.3 and 1.3 appear
            // among the versions.
            File.WriteAllText(Path.Combine(folder, "not a version.txt"), "Add | Ships | Never read");
            File.WriteAllText(Path.Combine(folder, "1.4.md"), "Add | Ships | Never read");
            var v123 = new V(1, 2, 3);
            // "1.3" has no third number, so its Sub is -1.
            var v13 = new V(1, 3, -1);
            notes.SetReleaseDate(v13, new DateTime(2020, 5, 1));

            // Each expected error must be logged exactly once before TearDown checks the log.
            AdvLogger.TestingModule.ThisErrorIsExpected("Could not parse the change type", 1);
            AdvLogger.TestingModule.ThisErrorIsExpected("Could not add a change", 1);
            new LogReader(new DirectoryInfo(folder)).LoadAllIntoChangeLog();
            AdvLogger.TearDown();

            Assert.Equal(5, notes.TotalChangeCount);
            // Versions come back in ascending order.
            Assert.Equal(new[] { v123, v13 }, notes.GetVersions());
            // New versions start hidden; the defaults show the latest.
            Assert.Empty(notes.GetSelected());
            notes.SetDefaults();
            Assert.Equal(new[] { "Faster reloads" }, notes.GetSelected().Select(c => c.Description));

            notes.SetVersionfilter(v123, true);
            // The order is by change type, not by file line: both Adds, then Fix, then Remove,
            // then 1.3's Change.
            Assert.Equal(new[] { "New hull shapes", "Something odd", "Sinking on load", "Old menu bar", "Faster reloads" }, notes.GetSelected().Select(c => c.Description));
            Assert.Equal(new[] { ChangeType.Add, ChangeType.Add, ChangeType.Fix, ChangeType.Remove, ChangeType.Change }, notes.GetSelected().Select(c => c.Type).ToArray());
            // 1.2.3 has no date of its own, so it takes that of the next dated version.
            Assert.All(notes.GetSelected(), c => Assert.Equal(new DateTime(2020, 5, 1), c.DateOfRelease));

            // After this call only the Fix change is selected.
            notes.SetTypeFilter(ChangeType.Fix, false, true);
            Assert.Equal(new[] { "Sinking on load" }, notes.GetSelected().Select(c => c.Description));
            notes.SetTypeFilter(ChangeType.Add, true);
            // With Add back on and UI hidden, the Add and Fix changes tagged Ships remain. The UI
            // Add is dropped by its tag, and Remove and Change stay hidden by type.
            notes.SetTagFilter("UI", false);
            Assert.Equal(new[] { "New hull shapes", "Sinking on load" }, notes.GetSelected().Select(c => c.Description));
            // This leaves 1.3 as the only shown version, as the false check on 1.2.3 confirms. Its
            // one change is of type Change, which the type filter hides, so nothing is selected.
            notes.SetVersionfilter(v13, true, true);
            Assert.Empty(notes.GetSelected());
            Assert.False(notes.GetVersionFilter(v123));

            notes.ResetForTesting();
        }

        [Fact]
        public void PatchNotesWrittenInCodeGoToTheirVersionInPairs()
        {
            ConfigurationManagement notes = ConfigurationManagement.Instance;
            notes.ResetForTesting();
            new Notes();
            notes.SetVersionfilter(new V(7, 1), true);
            Assert.Equal(new[] { "Radar: Range shown right", "Sonar: No more pings at rest" }, notes.GetSelected().Select(c => c.Tag + ": " + c.Description));
            Assert.All(notes.GetSelected(), c => Assert.Equal(new DateTime(2021, 3, 4), c.DateOfRelease));

            // A tag without its change is refused whole.
            AdvLogger.TestingModule.ThisErrorIsExpected("incorrectly formatted", 1);
            // Three strings cannot pair as tag and description, so nothing is added and the count
            // stays at 2.
            notes.AddToLatestVersion(ChangeType.Add, "Radar", "Sweeps faster", "Lonely tag");
            AdvLogger.TearDown();
            Assert.Equal(2, notes.TotalChangeCount);

            // An untagged change has no tag filter of its own and still shows.
            notes.AddToLatestVersion(ChangeType.Add, "", "Untagged note");
            Assert.Contains("Untagged note", notes.GetSelected().Select(c => c.Description));
            notes.ResetForTesting();
        }

        [Fact]
        public void BuildsAreCountedPerVersionInTheirJsonFile()
        {
            string path = Path.Combine(Dir, "builds", "builds.json");
            var first = new V(1, 2, 3);
            var second = new V(1, 2, 4);
            // The file sits in a "builds" subfolder; an unknown version reports -1.
            var builds = new BuildVersion<V>(path);
            Assert.Equal(-1, builds.GetBuildForVersion(first));

            builds.NewBuildMade(first);
            builds.NewBuildMade(first);
            builds.NewBuildMade(second);

            var reread = new BuildVersion<V>(path);
            // Builds count from zero, so two builds of 1.2.3 read back as 1. A fresh reader sees
            // this, so each NewBuildMade is saved to the file.
            Assert.Equal(1, reread.GetBuildForVersion(first));
            Assert.Equal(0, reread.GetBuildForVersion(second));
            reread.NewBuildMade(second);
            Assert.Equal(1, new BuildVersion<V>(path).GetBuildForVersion(second));

            // A bare file name is written in the current folder.
            string here = Environment.CurrentDirectory;
            // The current directory is process-wide, so it is restored in the finally block
            // whatever the asserts do.
            Environment.CurrentDirectory = Dir;
            try
            {
                new BuildVersion<V>("builds.json").NewBuildMade(first);
                Assert.Equal(0, new BuildVersion<V>(Path.Combine(Dir, "builds.json")).GetBuildForVersion(first));
            }
            finally
            {
                Environment.CurrentDirectory = here;
            }
        }
    }
}
