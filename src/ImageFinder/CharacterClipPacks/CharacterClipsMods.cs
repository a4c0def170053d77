/*
 * Adds no members, so mod packs inherit CharacterClips' contract unchanged.
 */
namespace SeltaVel.Core.ImageFinder.CharacterClipPacks
{
    public abstract class CharacterClipsMods : CharacterClips
    {
    }
}
