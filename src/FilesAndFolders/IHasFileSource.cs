namespace SeltaVel.Core.FilesAndFolders;

/// <summary>
/// Anything that exposes an IFileSource.
/// </summary>
public interface IHasFileSource
{
	IFileSource FileSource { get; }
}
