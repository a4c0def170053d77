/*
 * A named LoaderSimple for audio clips; all loading and caching come from the base class.
 */
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class AudioClipLoader : LoaderSimple<AudioClip>
	{
		public AudioClipLoader(string name) : base(name)
		{
		}
	}
}
