namespace SeltaVel.Core.FilesAndFolders.Depreciated;

/// <summary>
/// File handle with path with or without extension, existence, JSON loading, and MD5 hashing via
/// CalculateMd5, GetOrCalculateMd5 and HashOfThisFile.
/// </summary>
public interface IFileSource
{
	string FullPathFileNameNoExtension { get; }

	string FullPathFileNameAndExtension { get; }

	FileHash CalculateMd5();

	bool Exists { get; }

	T LoadJson<T>();

	FileHash HashOfThisFile { get; }

	FileHash GetOrCalculateMd5();
}
