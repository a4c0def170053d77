namespace SeltaVel.Core.Widgets
{
    /// <summary>
    /// Elapsed-time check that fires after a period and restarts itself.
    /// </summary>
    public interface ITicker
    {
        float TimeSince { get; }

        void Now();

        void QueueOneShot();

        bool CheckAndReset(float timeToCheck);

        bool CheckAndReset();

        float Enlarge(float maximumEnlargementFactor, float backToUnityTime, float stayLargeDuration = 0f);
    }
}
