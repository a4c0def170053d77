/*
 * Tests the Callback and CallbackWithArg event wrappers, the Forget extension for tasks, the case
 * check of paths on disk and the folder finding of SolutionPaths, all under the HelpWorld fixture
 * that records logged errors. Each error a test logs is announced first with Expect, so the
 * fixture's check at disposal passes. File tests work in a fresh temporary folder that a finally
 * block deletes. SolutionPaths works out its folders once in its static initializer, so the path
 * test changes the working folder, reruns that initializer by reflection, and restores both at the
 * end so later tests see the real folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using SeltaVel.Core.Help;
using Xunit;

namespace SeltaVel.Core.Tests.Help
{
    public class EventsAndPathsTests : HelpWorld
    {
        [Fact]
        public void AThrowingHandlerIsLoggedAndThenCalledApartFromTheOthers()
        {
            var calls = new List<string>();
            // A Callback holds removable handlers and, when registered with true, permanent ones
            // that unregistering and clearing leave in place; the name given here appears in the
            // messages it logs.
            var tick = new Callback("Tick");
            Action a = () => calls.Add("a");
            tick.RegWithEvent(a);
            tick.RegWithEvent(() => { calls.Add("boom"); throw new InvalidOperationException("boom"); });
            tick.RegWithEvent(() => calls.Add("b"));
            tick.RegWithEvent(() => calls.Add("kept"), true);
            // Two errors are announced because both calls to CallMyEvent below reach the throwing
            // handler.
            Expect("Tick mutable event", 2);

            // The first failure cuts that call short (the permanent handler still runs); from then
            // on each handler is called on its own, so b runs.
            tick.CallMyEvent();
            Assert.Equal(new[] { "a", "boom", "kept" }, calls);
            calls.Clear();
            tick.CallMyEvent();
            Assert.Equal(new[] { "a", "boom", "b", "kept" }, calls);

            // Unregistering and clearing touch only the removable handlers.
            calls.Clear();
            tick.UnregWithEvent(a);
            // The silent clear logs nothing, unlike ClearInvocations, so no Expect is needed
            // before it.
            tick.ClearAllInvocationsSilently();
            tick.CallMyEvent();
            Assert.Equal(new[] { "kept" }, calls);
        }

        [Fact]
        public void LeakedHandlersAreCountedReportedAndRemoved()
        {
            var tick = new Callback("Tick");
            tick.RegWithEvent(() => { });
            tick.RegWithEvent(() => { });
            // ClearInvocations returns how many handlers it removed and adds that count to
            // removed: starting from 1, the two leaked handlers give a return of 2 and leave
            // removed at 3.
            int removed = 1;
            Expect("Event Tick has 2 unexpected invocations");
            Assert.Equal(2, tick.ClearInvocations(ref removed));
            Assert.Equal(3, removed);
            // Once cleared, a second call finds nothing, returns 0 and logs nothing, so it needs
            // no Expect.
            Assert.Equal(0, tick.ClearInvocations(ref removed));

            var sum = 0;
            var added = new CallbackWithArg<int>("Added");
            added.RegWithEvent(n => sum += n);
            added.RegWithEvent(n => throw new ArgumentException("bad"));
            added.RegWithEvent(n => sum += 10 * n);
            // Both calls below reach the throwing handler, so two errors are announced.
            Expect("Added event", 2);
            // First call: the handler adding n runs (sum 1), then the throw sets HasThrownError
            // and ends the call before the handler adding 10n is reached.
            added.CallMyEvent(1);
            Assert.Equal(1, sum);
            Assert.True(added.HasThrownError);
            // After the error each handler is called on its own, so both 2 and 20 are added: 1 + 2
            // + 20 = 23.
            added.CallMyEvent(2);
            Assert.Equal(1 + 2 + 20, sum);

            Expect("Event Added has 3 unexpected invocations");
            // All three removable handlers, the throwing one included, are cleared and reported,
            // so the call with 5 leaves sum at 23.
            Assert.Equal(3, added.ClearInvocations(ref removed));
            added.CallMyEvent(5);
            Assert.Equal(23, sum);
        }

        [Fact]
        public void AForgottenTaskThatFailsIsLogged()
        {
            // Only the faulted task may log; the completed task and the one that completes later
            // with a result must be forgotten without an error, because the fixture fails on any
            // log not announced.
            Expect("Unhandled exception in ForgetAwaited");
            Task.FromException(new InvalidOperationException("lost")).Forget();
            Task.CompletedTask.Forget();
            var pending = new TaskCompletionSource<bool>();
            pending.Task.Forget();
            pending.SetResult(true);
        }

        private static string NewFolder()
        {
            // A name built from a new GUID keeps the folders of separate tests and runs apart
            // under the system temporary folder.
            string dir = Path.Combine(Path.GetTempPath(), "seltavel_help_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void APathIsCheckedAgainstTheCaseOnDisk()
        {
            string dir = NewFolder();
            try
            {
                File.WriteAllText(Path.Combine(dir, "Alpha.txt"), "a");
                Directory.CreateDirectory(Path.Combine(dir, "Folder"));

                // HasExactPathName is true only when the given casing matches the disk; type is
                // Done whenever the file was found, whatever the casing asked for.
                Assert.True(PathCaseSensitivity.HasExactPathName(Path.Combine(dir, "Alpha.txt"), out CaseCheckReturn type));
                Assert.Equal(CaseCheckReturn.Done, type);
                Assert.False(PathCaseSensitivity.HasExactPathName(Path.Combine(dir, "alpha.TXT"), out type));
                Assert.Equal(CaseCheckReturn.Done, type);
                // GetExactPathName hands back the casing stored on disk, for files and folders
                // alike; for a file that does not exist it returns an empty string and type
                // NoFile.
                Assert.Equal(Path.Combine(dir, "Alpha.txt"), PathCaseSensitivity.GetExactPathName(Path.Combine(dir, "ALPHA.TXT"), out type));
                Assert.Equal(Path.Combine(dir, "Folder"), PathCaseSensitivity.GetExactPathName(Path.Combine(dir, "folder"), out type));
                Assert.Equal("", PathCaseSensitivity.GetExactPathName(Path.Combine(dir, "beta.txt"), out type));
                Assert.Equal(CaseCheckReturn.NoFile, type);
                // A path made of a single space counts as no input at all.
                Assert.False(PathCaseSensitivity.HasExactPathName(" ", out type));
                Assert.Equal(CaseCheckReturn.NoInput, type);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TheSolutionRootIsThreeFoldersAboveTheWorkingFolder()
        {
            string dir = NewFolder();
            string before = Environment.CurrentDirectory;
            try
            {
                // Running in repos/code/bin/Debug/net48: the root is repos/code, sibling checkouts sit in repos.
                string repos = Path.Combine(dir, "repos");
                string root = Path.Combine(repos, "code");
                Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(root, "bin", "Debug", "net48")).FullName;
                // Invoking the type initializer by hand reruns the static setup against the new
                // working folder; Root may come back with a trailing separator, which is trimmed
                // before comparing.
                typeof(SolutionPaths).TypeInitializer.Invoke(null, null);
                Assert.Equal(root, SolutionPaths.Root.TrimEnd('/', '\\'));
                Assert.Equal(repos, SolutionPaths.Repos);
                // Artefact paths hang off Root: test artefacts sit directly in TestArtefacts,
                // sensitive ones one folder deeper, under Sensitive.
                Assert.Equal(Path.Combine(SolutionPaths.Root, "TestArtefacts", "a.json"), SolutionPaths.TestArtefact("a.json"));
                Assert.Equal(Path.Combine(SolutionPaths.Root, "Sensitive", "Artefacts", "a.json"), SolutionPaths.SensitiveArtefact("a.json"));

                // The project's own streaming assets are used when no adjacent folder exists.
                string project = Directory.CreateDirectory(Path.Combine(repos, "FTD", "Assets", "StreamingAssets")).FullName;
                // With no StreamingAssets folder beside the checkouts, the default and the
                // FtdProject choice both give the one inside the FTD project's Assets.
                Assert.Equal(project, SolutionPaths.StreamingFolder());
                Assert.Equal(project, SolutionPaths.StreamingFolder(StreamingFolderLocations.FtdProject));
                string adjacent = Directory.CreateDirectory(Path.Combine(repos, "StreamingAssets")).FullName;
                // Once a StreamingAssets folder exists directly in repos, the default choice
                // prefers it; asking for None throws an Exception.
                Assert.Equal(adjacent, SolutionPaths.StreamingFolder());
                Assert.Throws<Exception>(() => SolutionPaths.StreamingFolder(StreamingFolderLocations.None));

                // A checkout inside a Sensitive folder is lifted to the folder holding it.
                Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(root, "Sensitive", "bin", "Debug", "net48")).FullName;
                typeof(SolutionPaths).TypeInitializer.Invoke(null, null);
                Assert.Equal(root, SolutionPaths.Root.TrimEnd('/', '\\'));
            }
            finally
            {
                Environment.CurrentDirectory = before;
                // The initializer is rerun after the working folder is restored so later tests see
                // the folders of the real checkout.
                typeof(SolutionPaths).TypeInitializer.Invoke(null, null);
                Directory.Delete(dir, true);
            }
        }
    }
}
