/*
 * Marks an image as an IAsset whose content type is Unity's Texture2D.
 */
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
    public interface IImage : IAsset<Texture2D>
    {
    }
}
