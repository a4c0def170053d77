/*
 * A character clip pack that takes sounds from a SourceCommon<ISound>, lists its clip names, and
 * reports its unlock state along with a DLC name.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.ImageFinder.CharacterClipPacks
{
	public interface ICharacterClips
	{
		void Add(SourceCommon<ISound> dictionary);

		string HashName { get; }

		string Name { get; }

		string Description { get; }

		IEnumerable<string> EnumerateClipnames();

		bool IsUnlocked(out string dlcName);

		bool Hidden { get; }
	}
}
