namespace SeltaVel.Core.FilesAndFolders;

/// <summary>
/// Data item identified by a read-only Name.
/// </summary>
public interface IData
{
	string Name { get; }
}
