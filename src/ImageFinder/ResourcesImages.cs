/*
 * Base for built-in image catalogues loaded from Unity Resources; these sources are never
 * personal, and AssetFinder registers only one of each type.
 */
using SeltaVel.Core.ResourceAccess;

namespace SeltaVel.Core.ImageFinder
{
    public abstract class ResourcesImages : SourceCommon<IImage>, IImageSource
    {
        public override bool IsPersonal => false;
        public override bool IsSingleton => true;

        protected void Add(string location, params string[] hashes)
        {
            // One image object is shared by all the tags given in a single call.
            ImageResources imageRes = new ImageResources(new TexLoader(location));

            foreach (string hash in hashes)
            {
                AddItem(hash, imageRes);
            }
        }
    }
}
