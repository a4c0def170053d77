/*
 * Fills a caller's list with the assets for a tag, or returns every asset in a dictionary keyed by
 * tag.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.ImageFinder
{
	public interface ISource<TAsset>
	{
		void GetAssets(string tag, List<TAsset> images);

		bool IsPersonal { get; }

		bool IsSingleton { get; }

		Dictionary<string, List<TAsset>> GetAll();
	}
}
