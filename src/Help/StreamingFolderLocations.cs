/*
 * Flag set of streaming folder locations; All = 7 combines Adjacent 1, FtdProject 2 and
 * CustomDeveloperPaths 4.
 */
using System;

namespace SeltaVel.Core.Help;

[Flags]
public enum StreamingFolderLocations
{
	None = 0,
	Adjacent = 1,
	FtdProject = 2,
	CustomDeveloperPaths = 4,
	All = 7
}
