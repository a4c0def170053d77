/*
 * Keyed file store with pluggable encode, convert, save and load delegates.
 */
using System;

namespace SeltaVel.Core.FilesAndFolders;

public interface IFileManager<Tcode, TTypeIn, TTypeToSave>
{
	Func<string, string> EncoderFunction { get; set; }

	/// <summary>
	/// The delegate types chain together: ConversionFunction turns TTypeIn into TTypeToSave,
	/// SaveFunction takes that plus a string, and LoadFunction maps a string back to TTypeIn.
	/// </summary>
	Func<TTypeIn, TTypeToSave> ConversionFunction { get; set; }

	Action<TTypeToSave, string> SaveFunction { get; set; }

	Func<string, TTypeIn> LoadFunction { get; set; }

	void Save(Tcode code, TTypeIn type);

	TTypeIn Load(Tcode code);

	void CopyFiles(string newDirectory);

	void ClearAllYourOwnFiles();

	void ClearAll(string directory);

	bool Exists(Tcode code);
}
