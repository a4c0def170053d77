/*
 * Returns one clip picked at random from every sound that matches a '#' tag. CacheTag asks each
 * matching sound for its clip ahead of use, so SoundResources entries already hold their cached
 * clip when it is needed.
 */
using System.Collections.Generic;
using static SeltaVel.Core.Help.Aux;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
    public class SoundFinder : AssetFinder<ISoundSource, ISound>
    {
        public static bool GetClip(string tag, out AudioClip clip, bool personalOnly)
        {
            if (FindTag(tag, personalOnly, out List<ISound> images))
            {
                if (images != null && images.Count > 0)
                {
                    int i = Rnd.Next(images.Count);

                    return images[i].GetBaseType(out clip);
                }
            }

            clip = null;

            return false;
        }

        public static void CacheTag(string tag)
        {
            if (ImageSystemHelp.IsValidTag(ref tag))
            {
                var images = new List<ISound>();

                // Every registered source is searched here, whatever its IsPersonal value.
                for (int i = _sources.Count, j = 0; j < i; j++)
                {
                    _sources[j].GetAssets(tag, images);
                }

                foreach (ISound sound in images)
                {
                    // The clip is thrown away; the call is made only for its loading and caching
                    // side effect.
                    sound.GetBaseType(out AudioClip _);
                }
            }
        }
    }
}
