/*
 * Registers sound clips from resource paths. Stuff holds pairs of a path then a clip name, and
 * each pair becomes an entry keyed by HashName, an underscore and the clip name. An unpaired last
 * element is ignored.
 */
using System.Collections.Generic;
using SeltaVel.Core.ResourceAccess;

namespace SeltaVel.Core.ImageFinder.CharacterClipPacks
{
	public abstract class CharacterClipsResources : CharacterClips
	{
		protected string[] Stuff { get; set; }

		public override void Add(SourceCommon<ISound> dictionary)
		{
			for (int i = 0; i < Stuff.Length / 2; i++)
			{
				string path = Stuff[i * 2];
				string clipName = Stuff[i * 2 + 1];
				string tag = HashName + "_" + clipName;
				dictionary.AddItem(tag, new SoundResources(new AudioClipLoader(path)));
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
