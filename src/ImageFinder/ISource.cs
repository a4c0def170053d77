using System.Collections.Generic;

namespace SeltaVel.Core.ImageFinder
{
	/// <summary>
	/// The type parameter is named IAsset and hides the IAsset interface of this namespace inside
	/// this declaration.
	/// </summary>
	public interface ISource<IAsset>
	{
		/// <summary>
		/// Fills the caller's list rather than returning a new one, so the caller owns and reuses
		/// it.
		/// </summary>
		void GetAssets(string tag, List<IAsset> images);

		bool IsPersonal { get; }

		bool IsSingleton { get; }

		Dictionary<string, List<IAsset>> GetAll();
	}
}
