using SeltaVel.Core.Enumerations;

namespace SeltaVel.Core.UnityCallbacks
{
    public class AnalyticsInterface
    {
        /// <summary>
        /// Until Internal is set, the calls below do nothing and UsingAnalytics reports unknown.
        /// </summary>
        public static IAnalyticsInterface Internal;


        public static YesNo UsingAnalytics => Internal?.UsingAnalytics ?? YesNo.unknown;
        

        public static void OpenPrivacyPage()
        {
            Internal?.OpenPrivacyPage();
        }

        public static void CheckOptOutStatus(bool silent)
        {
            Internal?.CheckOptOutStatus( silent);
        }
    }
}
