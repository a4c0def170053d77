/*
 * A moving average over a set number of samples, updated per sample and resettable to a value.
 */
namespace SeltaVel.Core
{
    public interface IMovingAverage
    {
        float Average { get; }

        int SamplesToKeep { get; }

        void Update(float sample);

        void Reset(float average);
    }
}
