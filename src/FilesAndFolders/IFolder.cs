namespace SeltaVel.Core.FilesAndFolders;

/// <summary>
/// Folder that creates or fetches files by name.
/// </summary>
public interface IFolder
{
	IHasFileSource CreateFile(string name);

	IHasFileSource GetFile(string name);
}
