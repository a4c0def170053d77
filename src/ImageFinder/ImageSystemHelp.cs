/*
 * Checks for the '#' that marks a tag and strips it.
 */
namespace SeltaVel.Core.ImageFinder
{
    public static class ImageSystemHelp
    {
        public static bool IsValidTag(ref string hashTag)
        {
            if (hashTag.Length >= 2 && hashTag[0] == '#')
            {
                hashTag = RemoveHashAndSpaces(hashTag);
                return true;
            }
            return false;
        }
    
        public static string RemoveHashAndSpaces(string hashTag)
        {
            // Every '#' is removed, not just the leading one, so "#a#b" becomes "ab"; no other
            // characters change.
            hashTag = hashTag.Replace("#", "");
            return hashTag;
        }
    
    }
}
