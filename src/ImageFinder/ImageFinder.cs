/*
 * Returns one texture picked at random from every image that matches a '#' tag in the registered
 * image sources.
 */
using System.Collections.Generic;
using static SeltaVel.Core.Help.Aux;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
    public class ImageFinder : AssetFinder<IImageSource, IImage>
    {
        public static bool GetImage(string tag, out Texture2D tex, bool personalOnly)
        {
            if (FindTag(tag, personalOnly, out List<IImage> images))
            {
                if (images != null && images.Count > 0)
                {
                    int i = Rnd.Next(images.Count);

                    // The result is the chosen image's own success flag; an invalid tag or no
                    // match gives false and a null texture.
                    return images[i].GetBaseType(out tex);
                }
            }

            tex = null;

            return false;
        }
    }
}
