/*
 * Registers sound clips stored in an asset bundle. Stuff is a flat array of pairs: an asset name
 * in the bundle, then a clip name. Each pair becomes one SoundResources entry keyed by HashName,
 * an underscore and the clip name.
 */
using System.Collections.Generic;
using SeltaVel.Core.Unity;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder.CharacterClipPacks
{
	public abstract class CharacterClipsAssetBundle : CharacterClips
	{
		private readonly BundleLoader _bundle;

		protected abstract void HashBeingAdded(string hash);

		protected CharacterClipsAssetBundle(string bundleDirectory, string bundleName)
		{
			_bundle = new BundleLoader(bundleDirectory, bundleName);
		}

		protected string[] Stuff { get; set; }

		public override void Add(SourceCommon<ISound> dictionary)
		{
			// Integer division drops a trailing unpaired element, so a five-element array yields
			// two entries.
			for (int i = 0; i < Stuff.Length / 2; i++)
			{
				string name = Stuff[i * 2];
				string clipName = Stuff[i * 2 + 1];
				string tag = HashName + "_" + clipName;
				HashBeingAdded(tag);
				dictionary.AddItem(tag, new SoundResources(new LoaderSimpleFromAssetBundle<AudioClip>(name, _bundle)));
			}
		}

		public override IEnumerable<string> EnumerateClipnames()
		{
			for (int j = 0; j < Stuff.Length / 2; j++)
			{
				yield return Stuff[j * 2 + 1];
			}
		}
	}
}
