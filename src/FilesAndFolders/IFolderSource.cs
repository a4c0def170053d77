/*
 * Folder abstraction: name, existence, cache key, last-modified time, read-only flag, and listing
 * or creating child files and folders.
 */
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.FilesAndFolders;

public interface IFolderSource
{
	string Name { get; set; }

	string FullName { get; }

	bool Exists { get; }

	bool EnsureExists();

	string CacheKey { get; }

	DateTime LastModified { get; }

	bool IsReadOnly { get; }

	IEnumerable<IFileSource> GetFiles(string pattern);

	IEnumerable<IFolderSource> GetFolders();

	IFolderSource GetFolder(string name);

	/// <summary>
	/// The name and extension are passed separately.
	/// </summary>
	IFileSource CreateFile(string name, string extension);

	IFolderSource CreateFolder(string name);
}
