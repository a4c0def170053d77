namespace SeltaVel.Core.FilesAndFolders.FileSaveLogic
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using Logger;
    using Newtonsoft.Json;
    using UnityEngine;

    /// <summary>
    /// Saves text by writing a verified temp file, backing up the current file, then replacing it.
    /// Each failure point maps to its own Outcome, which says where the good data is.
    /// </summary>
    public class SavingLogic
    {
        /// <summary>
        /// Removes every temp slot, the backup and the main file for a path.
        /// </summary>
        public void TestCleanupAllFiles(string path)
        {
            for (var i = 0; i < _tempFilesToCheck; i++)
            {
                File.Delete(GetTempFileName(path, i));
                File.Delete(GetBackupFilePath(path));
                File.Delete(path);
            }
        }

        public void TestMakeBackup(string path, string toSave)
        {
            File.WriteAllText(GetBackupFilePath(path), toSave);
        }

        [Flags]
        public enum StatusFlag
        {
            None = 0,
            CaughtAnErrorOnDeletingTempFile = 0b1
        }

        /// <summary>
        /// Reset at the start of each SaveUsingATemporaryFile. It records temp-delete errors that
        /// were caught rather than thrown.
        /// </summary>
        public StatusFlag Flag { get; private set; } = StatusFlag.None;

        public enum SaveCycleOutput
        {
            TempFileIsFine,
            TempFileAlwaysCorrupt,
            TempFileUnusable
        }

        /// <summary>
        /// Number of temp slots tried. Names run from ".Temp0" to ".Temp3".
        /// </summary>
        private const int _tempFilesToCheck = 4;

        /// <summary>
        ///     Save from direct to a temp file
        /// </summary>
        protected SaveCycleOutput SaveTempCycle(string filePath, string jsonToWrite, out string tempName,
            bool asZip = false)
        {
            bool atLeastOneCorruptionOccurred = false;

            for (var i = 0; i < _tempFilesToCheck; i++)
            {
                // Get temp file
                tempName = GetTempFileName(filePath, i);

                // Attempt to delete the temp file if it exists BUT only crash
                // out if looking like that's going to be the last temp file we could look at
                try
                {
                    // A failed delete only sets the flag. The slot is then skipped, because the
                    // File.Exists check below finds it still there.
                    DeleteTemp(tempName);
                }
                catch (IOException)
                {
                    Flag |= StatusFlag.CaughtAnErrorOnDeletingTempFile;
                }
                catch (Exception)
                {
                    Flag |= StatusFlag.CaughtAnErrorOnDeletingTempFile;
                }

                // If the temp file doesn't exist attempt to write our data to it
                if (!File.Exists(tempName))
                {
                    bool usable = false;

                    try
                    {
                        WriteTheContentsToTempFile(tempName, jsonToWrite, asZip);
                        // CheckSave receives the text length, which a file under 8 bytes must
                        // reach.
                        usable = CheckSave(tempName, jsonToWrite.Length, asZip);
                    }
                    catch (Exception)
                    {
                        usable = false;
                    }

                    // If not useable (corrupt) uselessly attempt to delete it
                    if (usable == false)
                    {
                        // sometimes the saving goes wrong and you get corruption
                        // (not yet sure what causes it).
                        // We'll just delete that bad temp file and try again, while
                        // the save remains fine
                        try
                        {
                            // Only IOException is caught here. Any other exception from this
                            // delete leaves the method.
                            DeleteTemp(tempName);
                        }
                        catch (IOException)
                        {
                            Flag |= StatusFlag.CaughtAnErrorOnDeletingTempFile;
                        }

                        atLeastOneCorruptionOccurred = true;
                    }

                    // Else our step was a success and we can move to the next step
                    else
                    {
                        return SaveCycleOutput.TempFileIsFine;
                    }
                }
            }

            // Corrupt wins over unusable when both happen, because any write attempt means at
            // least one slot was writable.
            if (atLeastOneCorruptionOccurred)
            {
                tempName = null;
                return SaveCycleOutput.TempFileAlwaysCorrupt;
            }

            tempName = null;
            // Reached only when every slot still existed after its delete attempt, so nothing was
            // written.
            return SaveCycleOutput.TempFileUnusable; // If we never tried to write and the file exists
        }

        protected virtual void WriteTheContentsToTempFile(string tempName, string jsonToWrite, bool asZip = false)
        {
            if (asZip)
            {
                // CreateNew throws if the file exists, so a slot the delete step did not clear is
                // never overwritten.
                using (FileStream zipToOpen = new FileStream(tempName, FileMode.CreateNew, FileAccess.ReadWrite))
                {
                    using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create))
                    {
                        // Data is stored as a single entry, and CheckSave reads the first entry.
                        ZipArchiveEntry contentsEntry = archive.CreateEntry("contents.txt", CompressionLevel.Fastest);

                        using (Stream stream = contentsEntry.Open())
                        {
                            using (StreamWriter writer = new StreamWriter(stream))
                            {
                                writer.Write(jsonToWrite);
                            }
                        }
                    }
                }
            }
            else
            {
                File.WriteAllText(tempName, jsonToWrite);
            }
        }

        // Create a temporary file name so it won't cause conflict
        // with existing temporary file name
        public static string GetTempFileName(string filePath, int iteration)
        {
            // A negative iteration is clamped to 0. For example, ("a.json", -2) gives
            // "a.json.Temp0".
            iteration = Math.Max(0, iteration);
            return filePath + ".Temp" + iteration;
        }


        /// <summary>
        ///     https://stackoverflow.com/questions/11596199/xmlserializer-open-file-sharing-violation-memory-stream-writing-to-file
        ///     Save progressively but always with backups
        /// </summary>
        public Outcome SaveUsingATemporaryFile(string filePath, string jsonToWrite, bool asZip = false)
        {
            Flag = StatusFlag.None;

            var outcome = SaveTempCycle(filePath, jsonToWrite, out var tempName, asZip);


            // Stop here if Temp is corrupt. Mark / log as failure
            switch (outcome)
            {
                case SaveCycleOutput.TempFileUnusable:
                    AdvLogger.LogError(
                        "We tried to use a few temp files to save the data to with names like " +
                        GetTempFileName(filePath, 1) + " but did not manage to find a writable path.",
                        LogOptions._FullHandling
                    );
                    return Outcome.NoUsableTempFileFound;
                case SaveCycleOutput.TempFileAlwaysCorrupt:
                    AdvLogger.LogError(
                        "All attempts to write the data to various temp files (with names like " +
                        GetTempFileName(filePath, 1) + ") ended up with corrupt data being written.",
                        LogOptions._FullHandling
                    );
                    return Outcome.TempCorrupted_MainCurrent_BackupOld;
                default:
                    // Catches any enum value added later that this switch does not handle.
                    if (outcome != SaveCycleOutput.TempFileIsFine)
                        throw new ArgumentOutOfRangeException();
                    break;
            }

            // Copy existing file from disk to backup
            try
            {
                // When there is no main file yet, no backup is made and the save goes on.
                MakeBackup(filePath);
            }
            catch (Exception e)
            {
                AdvLogger.LogException("Did not manage to backup " + filePath +
                                       " to " + GetBackupFilePath(filePath) +
                                       " so aborting save. Your primary file remains untouched and " + tempName +
                                       " contains your new data.",
                    e, LogOptions._FullHandling);

                return Outcome.CouldNotMakeBackup_TempNew_MainCurrent_BackupUnknown;
            }

            // Delete existing file
            try
            {
                DeleteFile(filePath);
            }
            catch (Exception e)
            {
                // A failed delete is only fatal if the main file is still there. If it is gone
                // anyway, the copy still proceeds.
                if (File.Exists(filePath))
                {
                    AdvLogger.LogException("Did not manage to delete the primary file at " + filePath +
                                           ". The save has aborted but file " + tempName +
                                           " contains your correctly saved data and your backup file (" +
                                           GetBackupFilePath(filePath) + ") was updated.",
                        e, LogOptions._FullHandling);
                    return Outcome.CouldNotDeleteMainFile_TempNew_MainBackupCurrent;
                }
            }

            // Copy existing file from temp to primary file
            try
            {
                CopyTempFileToMainFile(tempName, filePath);
            }
            catch (Exception e)
            {
                try
                {
                    // Puts the backup back over the main file. If there is no backup this returns
                    // false, and the success message is still logged.
                    ReinstallBackup(filePath);

                    AdvLogger.LogException(
                        "Did not manage to copy across your new save data (but it is stored in " + tempName +
                        "). Your file has not changed, but it was backed up.",
                        e, LogOptions._FullHandling);

                    return Outcome.CouldNotCopyTemp_TempNew_MainBackupCurrent;
                }
                catch (Exception e2)
                {
                    AdvLogger.LogException(
                        "Did not manage to copy across your new save data (but it is stored in " + tempName +
                        "). We did manage to backup your file but did not manage to restore it from the backup.",
                        e2, LogOptions._FullHandling);

                    return Outcome.CouldNotCopyTempAndFailedToRestoreBackup_TempNew_MainDeleted_BackupCurrent;
                }
            }

            // Delete temporary file
            try
            {
                // The data is already in the main file here, so a leftover temp file still counts
                // as Saved.
                DeleteTempFileOnceDone(tempName);
            }
            catch (Exception)
            {
                // All is well, tidying up failure is not fatal
                return Outcome.Saved;
            }
            
            return Outcome.Saved;
        }

        private bool ReinstallBackup(string filePath)
        {
            var backupPath = GetBackupFilePath(filePath);
            if (File.Exists(backupPath))
            {
                // Overwrites the main file. Returns false when there is no backup to restore.
                File.Copy(backupPath, filePath, true);
                return true;
            }

            return false;
        }

        protected virtual void DeleteTemp(string tempName)
        {
            if (File.Exists(tempName)) File.Delete(tempName);
        }

        protected virtual void MakeBackup(string filePath)
        {
            // If we already have a primary file then update the backup, only if we're not overwriting
            if (File.Exists(filePath))
            {
                // Overwrites any older backup with the current main file.
                File.Copy(filePath, GetBackupFilePath(filePath), true);
            }
        }

        public static string GetBackupFilePath(string filePath)
        {
            return filePath + "_backup";
        }

        protected virtual void DeleteFile(string filePath)
        {
            if (File.Exists(filePath)) File.Delete(filePath);
        }

        protected virtual void CopyTempFileToMainFile(string tempPath, string filePath)
        {
            File.Copy(tempPath, filePath, true);
        }

        protected virtual void DeleteTempFileOnceDone(string tempPath)
        {
            if (File.Exists(tempPath)) File.Delete(tempPath);
        }


        /// <summary>
        /// Treats a file as bad when it has fewer than 8 bytes and fewer than the expected length,
        /// or when its first eight bytes are all 48. A shorter text, including an empty save, passes
        /// when its full length was written.
        /// </summary>
        protected virtual bool CheckSave(string fileName, int expectedLength, bool asZip = false)
        {
            byte[] data;

            if (asZip)
            {
                // For zips only the first 8 bytes of the first entry are read. A shorter read
                // leaves the rest of the buffer at zero, so the length check below still passes.
                data = new byte[8];

                using (ZipArchive archive = ZipFile.OpenRead(fileName))
                {
                    ZipArchiveEntry entry = archive.Entries.First();

                    using (Stream stream = entry.Open())
                    {
                        stream.Read(data, 0, 8);
                    }
                }
            }
            else
            {
                data = File.ReadAllBytes(fileName);
            }

            if (data.Length < 8) return data.Length >= expectedLength;

            if (data[0] == 48 && data[1] == 48 && data[2] == 48 && data[3] == 48 &&
                data[4] == 48 && data[5] == 48 && data[6] == 48 && data[7] == 48) //corruption detection
                return false;

            return true;
        }
    }
}
