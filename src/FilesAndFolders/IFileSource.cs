/*
 * File handle: name, path, existence, modified time, delete, and Json.NET model load and save.
 */
using System;
using Newtonsoft.Json;

namespace SeltaVel.Core.FilesAndFolders;

public interface IFileSource
{
	bool Fake { get; }

	int GetAlternativeSourceId();

	void Refresh();

	bool Exists { get; }

	bool EnsureExists();

	string FileName { get; }

	string FilePath { get; }

	DateTime ModifiedTime { get; }

	bool Delete();

	/// <summary>
	/// referencesHandling defaults to Json.NET's None, so no $id/$ref metadata is used; T must be a
	/// reference type.
	/// </summary>
	T LoadData<T>(PreserveReferencesHandling referencesHandling = PreserveReferencesHandling.None) where T : class;

	/// <summary>
	/// eFormatting defaults to Formatting.None, which gives unindented JSON.
	/// </summary>
	bool SaveData<T>(T model, Formatting eFormatting = Formatting.None, PreserveReferencesHandling referencesHandling = PreserveReferencesHandling.None);
}
