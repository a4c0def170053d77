/*
 * Internal contract for bloom runtime items that are torn down through Destroy.
 */
namespace SeltaVel.Core.ImageEffects.BloomRuntime
{
	internal interface IAmplifyItem
	{
		void Destroy();
	}
}
