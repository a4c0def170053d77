using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.FilesAndFolders.FileSaveLogic;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Files
{
    public class Settings
    {
        public string Name;
        public int Volume;
    }

    public class Route
    {
        public string Name;
        public Vector3 Start;
        public Leg FirstLeg;
    }

    public abstract class Leg
    {
        public float Length;
    }

    public class SeaLeg : Leg
    {
        public float Depth;
    }

    /// <summary>
    /// Job 1: crash-safe JSON files. FilesystemFileSource saves through SavingLogic: write a
    /// temporary slot (path.Temp0..3), check it, copy the current file to path_backup, replace the
    /// main file, delete the slot.
    /// </summary>
    public class FileSavingTests : FilesWorld
    {
        [Fact]
        public void SavedJsonLoadsBackAndThePreviousVersionIsKeptAsTheBackup()
        {
            string path = PathIn("profile.json");

            Assert.True(new FilesystemFileSource(path).SaveData(new Settings { Name = "first", Volume = 3 }));
            Assert.True(new FilesystemFileSource(path).SaveData(new Settings { Name = "second", Volume = 7 }));

            Settings loaded = new FilesystemFileSource(path).LoadData<Settings>();
            Assert.Equal("second", loaded.Name);
            Assert.Equal(7, loaded.Volume);
            Assert.Equal("first", new FilesystemFileSource(SavingLogic.GetBackupFilePath(path)).LoadData<Settings>().Name);
            // No temporary slot is left behind.
            Assert.Equal(new[] { "profile.json", "profile.json_backup" },
                Directory.GetFiles(Dir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray());
        }

        [Fact]
        public void JsonSavedByTheFileSourceLoadsBack()
        {
            var source = new FilesystemFileSource(PathIn("list.json"));
            source.SaveJson(new[] { 1, 2, 3 });

            Assert.Equal(new[] { 1, 2, 3 }, source.LoadJson<int[]>());
        }

        /// <summary>
        /// The zipped file holds one entry with the JSON as the project writes it: Vector3 through
        /// its converter as "x,y,z", and "$type" where a field's declared type is abstract. Loading
        /// must use the same converters and type names.
        /// </summary>
        [Fact]
        public void ZippedFileSavedWithTheProjectsConvertersAndTypeNamesLoadsBack()
        {
            string path = PathIn("route.zip");
            var route = new Route { Name = "north", Start = new Vector3(1.5f, -2f, 0.25f), FirstLeg = new SeaLeg { Length = 120f, Depth = 30f } };

            Assert.True(new FilesystemFileSource(path, compressFile: true).SaveData(route));

            using (ZipArchive zip = ZipFile.OpenRead(path))
            using (var reader = new StreamReader(zip.Entries.Single().Open()))
            {
                string json = reader.ReadToEnd();
                Assert.Contains("\"1.5,-2,0.25\"", json);
                Assert.Contains("\"$type\"", json);
            }

            Route loaded = new FilesystemFileSource(path, compressFile: true).LoadData<Route>();
            Assert.Equal("north", loaded.Name);
            Assert.Equal(new Vector3(1.5f, -2f, 0.25f), loaded.Start);
            var leg = Assert.IsType<SeaLeg>(loaded.FirstLeg);
            Assert.Equal(120f, leg.Length);
            Assert.Equal(30f, leg.Depth);
        }

        /// <summary>
        /// The check rejects a temporary file starting with eight '0' characters; every slot then
        /// fails, and the main file and backup stay as they were.
        /// </summary>
        [Theory]
        [InlineData("00000000{\"Name\":\"x\"}")]
        public void TextThatFailsTheTempFileCheckNeverReplacesTheFile(string text)
        {
            string path = PathIn("profile.json");
            File.WriteAllText(path, "{\"Name\":\"old\"}");

            Outcome outcome = new SavingLogic().SaveUsingATemporaryFile(path, text);

            Assert.Equal(Outcome.TempCorrupted_MainCurrent_BackupOld, outcome);
            Assert.Equal("{\"Name\":\"old\"}", File.ReadAllText(path));
            Assert.Equal(new[] { "profile.json" }, Directory.GetFiles(Dir).Select(Path.GetFileName).ToArray());
        }

        [Fact]
        public void SavingNullThroughTheFileSourceSavesItAndKeepsTheOldDataAsTheBackup()
        {
            string path = PathIn("profile.json");
            var source = new FilesystemFileSource(path);
            source.SaveData(new Settings { Name = "kept" });

            // null is written as the 4-byte text "null"; all of it was written, so it is saved.
            Assert.True(source.SaveData<Settings>(null));

            Assert.Null(source.LoadData<Settings>());
            Assert.Equal("kept", new FilesystemFileSource(SavingLogic.GetBackupFilePath(path)).LoadData<Settings>().Name);

            // A text under 8 bytes is saved too.
            Assert.Equal(Outcome.Saved, new SavingLogic().SaveUsingATemporaryFile(path, "1234567"));
            Assert.Equal("1234567", File.ReadAllText(path));
        }

        /// <summary>
        /// When copying the new data over the main file fails after the main file was deleted, the
        /// backup is put back and the new data stays in the temporary slot.
        /// </summary>
        [Fact]
        public void FailedReplaceRestoresTheMainFileFromTheBackup()
        {
            string path = PathIn("profile.json");
            File.WriteAllText(path, "old contents");
            var logic = new SavingLogicTester { MoveTempFileToFile_Before = () => throw new IOException("disk full") };

            Outcome outcome = logic.SaveUsingATemporaryFile(path, "new contents");

            Assert.Equal(Outcome.CouldNotCopyTemp_TempNew_MainBackupCurrent, outcome);
            Assert.Equal("old contents", File.ReadAllText(path));
            Assert.Equal("old contents", File.ReadAllText(SavingLogic.GetBackupFilePath(path)));
            Assert.Equal("new contents", File.ReadAllText(SavingLogic.GetTempFileName(path, 0)));
        }

        [Fact]
        public void MainFileThatCannotBeDeletedStopsTheSaveWithTheBackupUpdated()
        {
            string path = PathIn("profile.json");
            File.WriteAllText(path, "old contents");
            var logic = new SavingLogicTester { DeleteFile_Before = () => throw new IOException("in use") };

            Outcome outcome = logic.SaveUsingATemporaryFile(path, "new contents");

            Assert.Equal(Outcome.CouldNotDeleteMainFile_TempNew_MainBackupCurrent, outcome);
            Assert.Equal("old contents", File.ReadAllText(path));
            Assert.Equal("old contents", File.ReadAllText(SavingLogic.GetBackupFilePath(path)));
            Assert.Equal("new contents", File.ReadAllText(SavingLogic.GetTempFileName(path, 0)));
        }

        /// <summary>
        /// A slot whose old file cannot be deleted is skipped (and flagged); when all four are
        /// stuck nothing is written.
        /// </summary>
        [Fact]
        public void WhenNoTempSlotCanBeClearedNothingIsWritten()
        {
            string path = PathIn("profile.json");
            File.WriteAllText(path, "old contents");
            for (int i = 0; i < 4; i++)
                File.WriteAllText(SavingLogic.GetTempFileName(path, i), "stale " + i);
            var logic = new SavingLogicTester { DeleteTemp_Before = () => throw new IOException("locked") };

            Outcome outcome = logic.SaveUsingATemporaryFile(path, "new contents");

            Assert.Equal(Outcome.NoUsableTempFileFound, outcome);
            Assert.Equal(SavingLogic.StatusFlag.CaughtAnErrorOnDeletingTempFile, logic.Flag);
            Assert.Equal("old contents", File.ReadAllText(path));
            Assert.Equal("stale 3", File.ReadAllText(SavingLogic.GetTempFileName(path, 3)));
            Assert.False(File.Exists(SavingLogic.GetBackupFilePath(path)));
        }
    }
}
