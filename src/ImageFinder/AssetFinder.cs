/*
 * Keeps a static registry of asset sources and searches it by tag. Sources join once through
 * AddSource, which refuses a second singleton of the same type under LOCK. FindTag strips the '#'
 * from a tag and collects the matching assets of every registered source. GetAllFromEverySource
 * merges the whole catalogues of all sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.ImageFinder.HashChanging;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.ImageFinder
{
    public class AssetFinder<TSource, TAsset>
        where TSource : ISource<TAsset>
    {
        public static HashChanger HashChanger = new HashChanger();
        /// <summary>
        /// The field is static on a generic type, so each closed type, such as the image finder and
        /// the sound finder, holds its own separate list.
        /// </summary>
        protected static List<TSource> _sources = new List<TSource>();
        public static object LOCK = new object();

        public static bool FindTag(string tag, bool personalOnly, out List<TAsset> images)
        {
            // Only tags at least two characters long that start with '#' pass; "#Jet" becomes
            // "Jet", while "Jet" or "#" returns false with images set to null.
            if (ImageSystemHelp.IsValidTag(ref tag))
            {
                tag = HashChanger.Change(tag);

                images = new List<TAsset>();

                for (int i = _sources.Count, j = 0; j < i; j++)
                {
                    // With personalOnly set, sources whose IsPersonal is false are skipped; a
                    // valid tag with no matches still returns true, with an empty list.
                    if (personalOnly && !_sources[j].IsPersonal)
                    {
                        continue;
                    }
                    _sources[j].GetAssets(tag, images);
                }

                return true;
            }
            images = null;
            return false;
        }

        /// <summary>
        /// Will not permit adding a singleton source because we already have something of that type. 
        /// </summary>
        public static void AddSource(TSource source)
        {
            lock (LOCK)
            {
                // A source is refused only when it is a singleton and a registered source has
                // exactly the same runtime type; non-singletons may repeat.
                if (source.IsSingleton && _sources.Any(t => t.GetType() == source.GetType()))
                {
                    // Reject it!
                    AdvLogger.LogInfo($"Rejected {source} as it's a singleton and we have it already");
                    return;
                }

                _sources.Add(source);
            }
        }

        public static Dictionary<string, List<TAsset>> GetAllFromEverySource()
        {
            lock (LOCK)
            {
                Dictionary<string, List<TAsset>> allImagesKnown = new Dictionary<string, List<TAsset>>();
                foreach (TSource t in _sources)
                {
                    Dictionary<string, List<TAsset>> allImagesFrom =  t.GetAll();
                    if (allImagesFrom != null)
                    {
                        foreach (KeyValuePair<string, List<TAsset>> images in allImagesFrom)
                        {
                            if (!allImagesKnown.TryGetValue(images.Key, out List<TAsset> listMatching))
                            {
                                listMatching = new List<TAsset>();
                                allImagesKnown.Add(images.Key, listMatching);
                            }
                            // Lists from different sources under one key are copied into fresh
                            // lists, so the sources' own lists are not changed by later edits to
                            // the result.
                            listMatching.AddRange(images.Value);
                        }
                    }
                }

                return allImagesKnown; 
            }
        }
    }
}
