/*
 * Wraps five of SavingLogic's overridable steps with optional before and after actions, so a
 * caller can observe or interrupt each step of SaveUsingATemporaryFile. An action that throws
 * makes its step fail and sends the save down that step's error path.
 */
namespace SeltaVel.Core.FilesAndFolders.FileSaveLogic
{
    using System;

    public class SavingLogicTester : SavingLogic
    {
        /// <summary>
        /// Null by default, so unset hooks do nothing.
        /// </summary>
        public Action DeleteFile_Before = null;
        public Action DeleteFile_After = null;

        /// <summary>
        /// Before runs ahead of the base step; After runs only if neither Before nor the base step
        /// threw.
        /// </summary>
        protected override void DeleteFile(string filePath)
        {
            DeleteFile_Before?.Invoke();

            base.DeleteFile(filePath);

            DeleteFile_After?.Invoke();
        }

        public Action DeleteTemp_Before = null;
        public Action DeleteTemp_After = null;

        protected override void DeleteTemp(string tempName)
        {
            DeleteTemp_Before?.Invoke();

            base.DeleteTemp(tempName);

            DeleteTemp_After?.Invoke();
        }

        public Action WriteTheContentsToTempFile_Before = null;
        public Action WriteTheContentsToTempFile_After = null;

        protected override void WriteTheContentsToTempFile(string tempName, string jsonToWrite, bool asZip = false)
        {
            // Zip mode is rejected before any hook runs; SaveTempCycle catches this exception and
            // counts the attempt as corrupt.
            if (asZip) throw new InvalidOperationException("Saving as a zip is not supported for this class");

            WriteTheContentsToTempFile_Before?.Invoke();

            base.WriteTheContentsToTempFile(tempName, jsonToWrite, false);

            WriteTheContentsToTempFile_After?.Invoke();
        }

        public Action CheckSave_Before = null;
        public Action CheckSave_After = null;

        protected override bool CheckSave(string fileName, int length, bool asZip = false)
        {
            if (asZip) throw new InvalidOperationException("Saving as a zip is not supported for this class");

            CheckSave_Before?.Invoke();

            var ret = base.CheckSave(fileName, length, false);

            CheckSave_After?.Invoke();

            return ret;
        }

        public Action MakeBackup_Before = null;
        public Action MakeBackup_After = null;

        protected override void MakeBackup(string filePath)
        {
            MakeBackup_Before?.Invoke();

            base.MakeBackup(filePath);

            MakeBackup_After?.Invoke();
        }

        public Action MoveTempFileToFile_Before = null;
        public Action MoveTempFileToFile_After = null;

        /// <summary>
        /// The MoveTempFileToFile hooks wrap the copy from the temp file to the main file; a
        /// failure here takes SaveUsingATemporaryFile down its backup-restore path.
        /// </summary>
        protected override void CopyTempFileToMainFile(string tempPath, string filePath)
        {
            MoveTempFileToFile_Before?.Invoke();

            base.CopyTempFileToMainFile(tempPath, filePath);

            MoveTempFileToFile_After?.Invoke();
        }
    }
}
