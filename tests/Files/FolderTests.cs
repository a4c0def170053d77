/*
 * Tests the library's folder and file helpers against real files in a fresh temporary folder per
 * test, so listings hold only what each test writes. NoteFolder gives BaseFolder the three things
 * it leaves abstract: the file extension, how to wrap a file source as a Note, and how to build a
 * subfolder of the same kind. The folder tests then drive BaseFolder through filesystem and
 * virtual folder sources. The remaining tests each cover one helper on its own: settings held by
 * Thing, a key-based file manager, tree copying, picking the first existing path, version
 * ordering, the deprecated file source with its kept hash, and the id translator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Id;
using Xunit;
using DeprecatedFileSource = SeltaVel.Core.FilesAndFolders.Depreciated.FileSource;

namespace SeltaVel.Core.Tests.Files
{
    /// <summary>
    /// A BaseFile with no members of its own, so the tests see only what BaseFile does with its
    /// source.
    /// </summary>
    public class Note : BaseFile
    {
        public Note(IFileSource source) : base(source)
        {
        }
    }

    /// <summary>
    /// A typed folder of ".note" files, as the game declares its blueprint or save folders.
    /// </summary>
    public class NoteFolder : BaseFolder<Note>
    {
        /// <summary>
        /// With forceReadOnly set, the folder reports IsReadOnly even over a writable filesystem
        /// source, as the first test checks.
        /// </summary>
        public NoteFolder(IFolderSource source, bool forceReadOnly = false) : base(source, forceReadOnly)
        {
        }

        /// <summary>
        /// Only files with this extension are listed as notes: readme.txt is left out, and
        /// CreateFile("alpha") gives alpha.note, the name GetFile later finds in sub.
        /// </summary>
        protected override string FileExtension => ".note";

        protected override Note MakeFile(IFileSource path) => new Note(path);

        /// <summary>
        /// Subfolders are built as NoteFolders with the default read-only setting.
        /// </summary>
        protected override BaseFolder<Note> MakeAnotherOfUs(IFolderSource folder) => new NoteFolder(folder);
    }

    /// <summary>
    /// Job 2: typed folder browsing and the file helpers around it.
    /// </summary>
    public class FolderTests : FilesWorld
    {
        /// <summary>
        /// Sorts ordinally so the assertions do not depend on the order in which the folder source
        /// lists files.
        /// </summary>
        private static string[] Names(IEnumerable<Note> files) => files.Select(f => f.Name).OrderBy(n => n, StringComparer.Ordinal).ToArray();

        /// <summary>
        /// MD5("abc") = 900150983cd24fb0d6963f7d28e17f72 (RFC 1321 test suite).
        /// </summary>
        [Fact]
        public void FilesystemFolderListsCreatesCopiesAndChecksumsItsFiles()
        {
            var root = new NoteFolder(new FilesystemFolderSource(Dir));
            Note alpha = root.CreateFile("alpha");
            // TempGetFilePath gives the file's real path, so the three bytes can be written
            // directly for the checksum.
            File.WriteAllText(alpha.TempGetFilePath(), "abc");
            // A file without the note extension, which the listing must skip.
            File.WriteAllText(PathIn("readme.txt"), "not a note");

            Assert.Equal(new[] { "alpha" }, Names(root.GetFiles()));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", alpha.Md5Checksum());
            // A file another stream holds open for reading is still checksummed.
            using (new FileStream(alpha.TempGetFilePath(), FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Equal("900150983cd24fb0d6963f7d28e17f72", alpha.Md5Checksum());

            // A new file changes the listing even though the folder was listed before.
            root.CreateFile("beta").FileSource.EnsureExists();
            Assert.Equal(new[] { "alpha", "beta" }, Names(root.GetFiles()));

            // The new subfolder shows up in GetFolders under the name given.
            BaseFolder<Note> sub = root.CreateFolder("sub");
            Assert.Equal(new[] { "sub" }, root.GetFolders().Select(f => f.Name).ToArray());
            Assert.True(sub.AddCopy(alpha));
            Assert.False(sub.AddCopy(alpha)); // already there: left alone
            // Paths given to GetFile are relative to the root and include the extension.
            Note copy = root.GetFile("sub/alpha.note");
            Assert.True(copy.Exists);
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", copy.Md5Checksum());
            // A folder fetched again by name also sees the copy, so it is on disk.
            Assert.Equal(new[] { "alpha" }, Names(root.GetFolder("sub").GetFiles()));

            Assert.False(root.IsReadOnly);
            Assert.True(new NoteFolder(new FilesystemFolderSource(Dir), forceReadOnly: true).IsReadOnly);
            // A file never written checksums to the empty string instead of throwing.
            Assert.Equal("", root.CreateFile("missing").Md5Checksum());
        }

        /// <summary>
        /// A virtual folder groups real folders: they are its subfolders, it has no files and
        /// nothing can be created in it.
        /// </summary>
        [Fact]
        public void VirtualFolderGroupsRealFoldersAndIsReadOnly()
        {
            var mine = new FilesystemFolderSource(Path.Combine(Dir, "mine"));
            // EnsureExists creates the real folder on disk so that it can be listed.
            mine.EnsureExists();
            var shared = new FilesystemFolderSource(Path.Combine(Dir, "shared"));
            shared.EnsureExists();
            File.WriteAllText(Path.Combine(Dir, "shared", "harbour.note"), "{}");
            // GetFolders returns the member sources in the order they are given here, with no
            // sorting, each named by its last path segment.
            var folder = new NoteFolder(new VirtualFolderSource(mine, shared));

            Assert.Equal(new[] { "mine", "shared" }, folder.GetFolders().Select(f => f.Name).ToArray());
            Assert.Empty(folder.GetFiles());
            Assert.Equal(new[] { "harbour" }, Names(folder.GetFolder("shared").GetFiles()));
            Assert.True(folder.GetFile("shared/harbour.note").Exists);
            Assert.True(folder.IsReadOnly);
            // The cache key joins the members' keys with ';' in the same order.
            Assert.Equal(mine.CacheKey + ";" + shared.CacheKey, folder.CacheKey);
            // Creating a file in a virtual folder throws instead of returning a file.
            Assert.Throws<InvalidOperationException>(() => folder.CreateFile("new"));
        }

        [Fact]
        public void ThingLoadsSavedDataAndFallsBackToANewObject()
        {
            string path = PathIn("settings.json");
            var thing = new Thing<Settings>(new FilesystemFileSource(path));
            // Loading a missing file still leaves a new Settings in Data, so Data is not null and
            // Name is only unset.
            thing.Load();
            Assert.False(thing.FileExists);
            Assert.Null(thing.Data.Name);

            thing.Data.Name = "helm";
            thing.Data.Volume = 4;
            thing.Save();
            // A second Thing on the same path shows the values reached the disk, not just memory.
            var again = new Thing<Settings>(new FilesystemFileSource(path));
            again.Load();
            Assert.Equal("helm", again.Data.Name);
            Assert.Equal(4, again.Data.Volume);

            // Unreadable contents give a fresh object rather than an exception.
            File.WriteAllText(path, "{ this is not json");
            again.Load();
            // Data was replaced by a new object, not kept from the earlier load, since Name is
            // null again.
            Assert.Null(again.Data.Name);
        }

        /// <summary>
        /// The encoder turns a key into a file name, and "*" into the pattern of the manager's
        /// own files, which is all CopyFiles and ClearAll touch.
        /// </summary>
        [Fact]
        public void FileManagerSavesLoadsCopiesAndClearsItsOwnFiles()
        {
            // Each function supplies one step: the file name from the key's text, the object as
            // JSON, the write and the read. Key 7 gives "bp7.set"; "*" gives "bp*.set", which
            // matches bp7.set but not other.txt.
            var manager = new FileManager<int, Settings, string>(Path.Combine(Dir, "store"))
            {
                EncoderFunction = s => "bp" + s + ".set",
                ConversionFunction = s => JsonConvert.SerializeObject(s),
                SaveFunction = (json, file) => File.WriteAllText(file, json),
                LoadFunction = file => JsonConvert.DeserializeObject<Settings>(File.ReadAllText(file))
            };
            // Writing here would throw unless constructing the manager created the store folder.
            File.WriteAllText(Path.Combine(Dir, "store", "other.txt"), "x");

            manager.Save(7, new Settings { Name = "seven" });

            Assert.True(manager.Exists(7));
            Assert.False(manager.Exists(8));
            Assert.Equal("seven", manager.Load(7).Name);
            // Only files matching the manager's pattern are copied, so other.txt stays behind.
            manager.CopyFiles(Path.Combine(Dir, "copy"));
            Assert.Equal(new[] { "bp7.set" }, Directory.GetFiles(Path.Combine(Dir, "copy")).Select(Path.GetFileName).ToArray());
            // Deletes by the same pattern: bp7.set goes, other.txt stays.
            manager.ClearAllYourOwnFiles();
            Assert.Equal(new[] { "other.txt" }, Directory.GetFiles(Path.Combine(Dir, "store")).Select(Path.GetFileName).ToArray());
        }

        [Fact]
        public void CopyDirCopiesTheWholeTreeOverwritingFiles()
        {
            // Writing to a nested path works directly, so PathIn must create the missing parent
            // folders.
            File.WriteAllText(PathIn("from/a.txt"), "a");
            File.WriteAllText(PathIn("from/deep/er/b.txt"), "b");
            // An existing target file with other contents, to show that Copy overwrites it rather
            // than skipping it.
            File.WriteAllText(PathIn("to/a.txt"), "old");

            // Copy recurses into subfolders and creates them under the target.
            CopyDir.Copy(Path.Combine(Dir, "from"), Path.Combine(Dir, "to"));

            Assert.Equal("a", File.ReadAllText(Path.Combine(Dir, "to", "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(Dir, "to", "deep", "er", "b.txt")));
        }

        [Fact]
        public void MultiUserDirPicksTheFirstThatExistsAndThrowsWhenNoneDoes()
        {
            string missing = Path.Combine(Dir, "missing");
            string second = Directory.CreateDirectory(Path.Combine(Dir, "second")).FullName;
            string third = Directory.CreateDirectory(Path.Combine(Dir, "third")).FullName;

            // Null and missing candidates are passed over, and the first existing one wins even
            // though a later one also exists. String inputs give a string back.
            Assert.Equal(second, MultiUserDir.FindBestDirectory(null, missing, second, third));
            // The DirectoryInfo overload works the same way and returns a DirectoryInfo.
            Assert.Equal(third,
                MultiUserDir.FindBestDirectory(new DirectoryInfo(missing), null, new DirectoryInfo(third)).FullName);
            File.WriteAllText(PathIn("real.txt"), "");
            Assert.Equal("real.txt", MultiUserDir.FindBestFile(new FileInfo(missing), new FileInfo(PathIn("real.txt"))).Name);

            // When no candidate exists, a plain Exception is thrown; Assert.Throws demands that
            // exact type, not a subclass.
            Assert.Throws<Exception>(() => MultiUserDir.FindBestDirectory(missing, null));
            Assert.Throws<Exception>(() => MultiUserDir.FindBestFile(new FileInfo(missing)));
        }

        /// <summary>
        /// Versions compare by number, major first: 1.10 is after 1.9, and anything is after null.
        /// </summary>
        [Fact]
        public void FileModelVersionsCompareMajorThenMinorAsNumbers()
        {
            // Minor numbers compare as integers: 10 > 9, which a text comparison of "1.10" and
            // "1.9" would get wrong.
            Assert.True(new FileModelVersion(1, 10) > new FileModelVersion(1, 9));
            // The major number decides first, so 2.0 is after 1.99.
            Assert.True(new FileModelVersion(2, 0) > new FileModelVersion(1, 99));
            Assert.True(new FileModelVersion(1, 0) <= new FileModelVersion(1, 0));
            Assert.Equal(1, new FileModelVersion(0, 0).CompareTo(null));
            // 1.1 is not current, so IsCurrent does not mean "1.0 or later".
            Assert.True(new FileModelVersion(1, 0).IsCurrent);
            Assert.False(new FileModelVersion(1, 1).IsCurrent);

            // Serialises as an object holding only Major and Minor, and reads back as an equal
            // version.
            string json = JsonConvert.SerializeObject(new FileModelVersion(3, 4));
            Assert.Equal("{\"Major\":3,\"Minor\":4}", json);
            Assert.Equal(0, JsonConvert.DeserializeObject<FileModelVersion>(json).CompareTo(new FileModelVersion(3, 4)));
        }

        /// <summary>
        /// The deprecated FileSource keeps the last hash it worked out (FileHash) and saves it with
        /// the path; GetOrCalculateMd5 returns it even after the file changed.
        /// </summary>
        [Fact]
        public void DeprecatedFileSourceHashesSavesAndLoads()
        {
            // Two paths with identical contents, to show the hash depends on the bytes and not on
            // the path.
            var a = new DeprecatedFileSource(PathIn("a.json"));
            var b = new DeprecatedFileSource(PathIn("b.json"));
            a.SaveJson(new Settings { Name = "same" });
            b.SaveJson(new Settings { Name = "same" });
            Assert.Equal("same", a.LoadJson<Settings>().Name);
            // The full path with ".json" stripped.
            Assert.Equal(Path.Combine(Dir, "a"), a.FullPathFileNameNoExtension);

            // The first call computes the hash and keeps it; later calls return that same object.
            FileHash first = a.GetOrCalculateMd5();
            Assert.Equal(first.Hash, b.CalculateMd5().Hash);

            a.SaveJson(new Settings { Name = "changed" });
            Assert.Same(first, a.GetOrCalculateMd5());
            // CalculateMd5 recomputes from the file, so it sees the changed contents.
            Assert.NotEqual(first.Hash, a.CalculateMd5().Hash);

            // A JSON round trip keeps both the path and the kept hash.
            var reloaded = JsonConvert.DeserializeObject<DeprecatedFileSource>(JsonConvert.SerializeObject(a));
            Assert.Equal(a.FullPathFileNameAndExtension, reloaded.FullPathFileNameAndExtension);
            Assert.Equal(a.HashOfThisFile.Hash, reloaded.HashOfThisFile.Hash);
        }

        /// <summary>
        /// Saved runtime ids are mapped through the saved Guids to this run's ids; a Guid not found
        /// now (-1) maps to the default id.
        /// </summary>
        [Fact]
        public void TranslatorMapsSavedIdsToRuntimeIdsThroughGuids()
        {
            Guid hull = Guid.NewGuid(), gone = Guid.NewGuid();
            var translator = new Translator();
            // Keys the saved Guids by their saved runtime id; the null entry is skipped, leaving
            // keys 3 and 5.
            Dictionary<int, Guid> saved = translator.CreateItemDictionary(new[]
            {
                new ComponentId { Guid = hull, RuntimeId = 3 },
                null,
                new ComponentId { Guid = gone, RuntimeId = 5 }
            });
            Assert.Equal(new[] { 3, 5 }, saved.Keys.OrderBy(k => k).ToArray());

            // 99 is the default id, and the lambda stands for this run's Guid lookup, returning -1
            // when the Guid is unknown. Traced: 3 → hull → 40; 5 → gone → -1 → 99.
            Func<int, int> map = translator.GetTranslator(saved, 99, g => g == hull ? 40 : -1);

            Assert.Equal(40, map(3));
            Assert.Equal(99, map(5));
        }
    }
}
