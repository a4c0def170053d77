/*
 * Walks three directory levels up from the running build's StreamingAssets folder and searches
 * that root recursively for every folder named StreamingAssets. Each match that holds a Mods
 * subfolder is returned as an unselected DirSelect.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SeltaVel.Core.AssetReadWrite
{
	[System.Serializable]
	public class DirSelect
	{
		public string Path;
		public bool Selected;

		public DirSelect(string streamingFolder, bool b)
		{
			Path = streamingFolder;
			Selected = b;
		}
	}
	public static class ProjFinder
	{
		public static List<DirSelect> FindStreamingFolders()
		{
			string streaming = Application.streamingAssetsPath;
			string dataFolder = Path.GetDirectoryName(streaming);
			string gameFolder = Path.GetDirectoryName(dataFolder);
			// searchRoot is the parent of the folder that contains the data folder, so folders
			// beside this game's own folder are searched too.
			string searchRoot = Path.GetDirectoryName(gameFolder);
			string[] directories = Directory.GetDirectories(searchRoot, "StreamingAssets", SearchOption.AllDirectories);

			List<DirSelect> dirSelects = new List<DirSelect>();

			foreach (var directory in directories)
			{
				string  mods = Path.Combine(directory, "Mods");
				if (Directory.Exists(mods))
				{
					// Entries start unselected; setting Selected is left to the caller.
					dirSelects.Add(new DirSelect(directory, false));
				}
			}

			return dirSelects;
		}
	}
}
