/*
 * Holds one source's catalogue as a map from tags, stored without '#', to lists of assets. AddItem
 * fills the map, GetAssets serves tag lookups, and GetAll supplies it for merging. Subclasses
 * supply IsPersonal and IsSingleton, which AssetFinder uses to filter lookups and to refuse
 * duplicate sources.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SeltaVel.Core.ImageFinder
{
    public abstract class SourceCommon<TAsset> : ISource<TAsset>
    {
        public abstract bool IsPersonal { get; }

        public abstract bool IsSingleton { get; }

        public Dictionary<string, List<TAsset>> GetAll()
        {
            // Returns the dictionary itself, not a copy; AssetFinder.GetAllFromEverySource only
            // reads from it.
            return _hashAndImages;
        }

        private Dictionary<string, List<TAsset>> _hashAndImages = new Dictionary<string, List<TAsset>>();

        public void AddItem(string tag, TAsset image)
        {
            // Keys are stored with '#' removed, so "#Jet" and "Jet" share one list; the same asset
            // added twice appears twice.
            tag = ImageSystemHelp.RemoveHashAndSpaces(tag);

            if (!_hashAndImages.TryGetValue(tag, out List<TAsset> list))
            {
                list = new List<TAsset>();
                _hashAndImages.Add(tag, list);
            }

            list.Add(image);
        }

        public void GetAssets(string tag, List<TAsset> images)
        {
            if (_hashAndImages.TryGetValue(tag, out List<TAsset> list))
            {
                if (list.Count > 0)
                {
                    // Matches are appended to the caller's list, so one list can collect results
                    // from several sources.
                    images.AddRange(list);
                }
            }
        }


        public static string[] RegexName(string name)
        {
            // '\w*' stops at the first character that is not a word character, so "a#Jet.png"
            // gives "#Jet", while "a#.png" gives just "#".
            string[] array = (from Match m in Regex.Matches(name, @"\#\w*")
                              select m.Value).ToArray<string>();
            return array;
        }
    }
}
