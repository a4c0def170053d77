/*
 * Whether a file type is marked corrupt.
 */
namespace SeltaVel.Core.FilesAndFolders;

public interface IFileType
{
	bool Corrupt { get; }
}
