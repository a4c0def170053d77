namespace SeltaVel.Core.FilesAndFolders.FileSaveLogic;

/// <summary>
/// Save attempt results; each failure name gives the state of the temp, main and backup files
/// afterwards.
/// </summary>
public enum Outcome
{
	/// <summary>
	/// Saved is 0, so default(Outcome) reads as Saved and not as a failure.
	/// </summary>
	Saved,
	NoUsableTempFileFound,
	CouldNotDeleteMainFile_TempNew_MainBackupCurrent,
	Corrupt_TempNone_MainCorrupt_BackupCurrent,
	TempCorrupted_MainCurrent_BackupOld,
	CouldNotMakeBackup_TempNew_MainCurrent_BackupUnknown,
	CouldNotCopyTemp_TempNew_MainBackupCurrent,
	CouldNotCopyTempAndFailedToRestoreBackup_TempNew_MainDeleted_BackupCurrent
}
