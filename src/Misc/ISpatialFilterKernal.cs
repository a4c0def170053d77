/*
 * A filter kernel array, the counts of elements left of and above its centre, and a step that
 * scales its noise gain.
 */
using SeltaVel.Core.Arrays;

namespace SeltaVel.Core.Misc
{
    public interface ISpatialFilterKernal
    {
        IArray<double> Kernal { get; }

        int ElementsLeftOfCentre { get; }

        int ElementsAboveCentre { get; }

        void ScaleVarianceToProvideUnityRandomNoiseGain();
    }
}
