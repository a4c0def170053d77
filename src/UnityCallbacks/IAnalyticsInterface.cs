/*
 * Declares analytics hooks: whether analytics runs, opening the privacy page, checking opt-out.
 */
using SeltaVel.Core.Enumerations;

namespace SeltaVel.Core.UnityCallbacks
{
    public interface IAnalyticsInterface
    {
        YesNo UsingAnalytics { get; }
        void OpenPrivacyPage();
        void CheckOptOutStatus(bool silent);
    }
}
