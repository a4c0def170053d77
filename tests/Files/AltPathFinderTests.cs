using System.IO;
using SeltaVel.Core.Constants;
using Xunit;

namespace SeltaVel.Core.Tests.Files
{
    /// <summary>
    /// Job 5: an override file names another data folder, used only when PermissionChecker finds
    /// it can be both listed and written. The file name given is absolute, so Path.Combine keeps
    /// it and the first candidate (the current folder) finds it in the test's folder.
    /// </summary>
    public class AltPathFinderTests : FilesWorld
    {
        private string OverrideFile(string contents)
        {
            string file = PathIn("altdata.txt");
            File.WriteAllText(file, contents);
            return file;
        }

        [Fact]
        public void OverrideFileNamingAWritableFolderGivesThatFolder()
        {
            string data = Directory.CreateDirectory(Path.Combine(Dir, "data")).FullName;
            string file = OverrideFile(Path.Combine(Dir, "data", "..", "data"));

            string found = new AltPathFinder(file, "default").GetSaveLocation(out string filePath);

            Assert.Equal(data, found);
            Assert.Equal(file, filePath);

            // An editor's newline after the path is not part of it.
            File.WriteAllText(file, data + "\n");
            Assert.Equal(data, new AltPathFinder(file, "default").GetSaveLocation(out _));
        }

        /// <summary>
        /// /proc can be listed but no file can be created in it, even by root.
        /// </summary>
        [Theory]
        [InlineData("/proc")]
        [InlineData("/no/such/folder")]
        public void OverrideFolderThatCannotBeUsedGivesTheDefault(string folder)
        {
            string file = OverrideFile(folder);

            Assert.Equal("default", new AltPathFinder(file, "default").GetSaveLocation(out _));
        }

        [Fact]
        public void WithoutAnOverrideFileTheDefaultIsUsed()
        {
            Assert.Equal("default", new AltPathFinder(Path.Combine(Dir, "absent.txt"), "default").GetSaveLocation(out _));
        }

        [Fact]
        public void ContentsNotTakenAsAPathAreReturnedUnchecked()
        {
            string file = OverrideFile("../anything");

            Assert.Equal("../anything", new AltPathFinder(file, "default") { FileContentsIsAPath = false }.GetSaveLocation(out _));
        }
    }
}
