/*
 * Sends named analytics events through Unity Analytics, with or without key/value data.
 * AllowAnalytics gates every send. It reads AnalyticsInterface.UsingAnalytics the first time it is
 * called and caches the result in _allow.
 */
using System.Collections.Generic;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.UnityCallbacks;
using UnityEngine;

namespace SeltaVel.Core.AnalyticLogging
{
    public enum EventName
    {
        EnteringDesigner,
        EnteringCampaign,
        EnteringAdventure,
        EnteringMission,
        Test001,
        Branch,
        Settings,
        Socials,
        OnQuitTest,
        ManualOpened,
        ManualClosed,
        SubobjectUsed,
        PrefabUsed,
        NewCampaignLaunch,
    }

    public static class A
    {
        /// <summary>
        /// This is a public tri-state flag. Unknown means the setting has not been read yet. Once
        /// it holds yes or no it is never read again, so later changes to
        /// AnalyticsInterface.UsingAnalytics are not seen unless this is set back to unknown.
        /// </summary>
        public static YesNo _allow = YesNo.unknown;

        public static bool AllowAnalytics()
        {
            if (_allow == YesNo.unknown)
            {
                _allow = AnalyticsInterface.UsingAnalytics;
            }

            return _allow == YesNo.yes;
        }

        public static void LogCustomEvent(EventName eventName)
        {
            LogCustomEvent(eventName.ToString());
        }

        public static void LogCustomEvent(string eventName)
        {
            if (AllowAnalytics())
            {
                UnityEngine.Analytics.Analytics.CustomEvent(eventName);
            }
        }

        public static void LogCustomEventWithData(EventName eventName, params object[] data)
        {
            LogCustomEventWithData(eventName.ToString(), data);
        }

        public static void LogCustomEventWithData(string eventName, params object[] data)
        {
            if (AllowAnalytics())
            {
                var d = new Dictionary<string, object>();
                // The data array alternates key and value. Integer division drops an odd trailing
                // item: five items give two pairs and the fifth is ignored. A repeated key makes
                // Dictionary.Add throw.
                for (var i = 0; i < data.Length / 2; i++)
                {
                    d.Add(data[i * 2].ToString(), data[i * 2 + 1]);
                }

                UnityEngine.Analytics.Analytics.CustomEvent(eventName, d);
            }
        }
    }
}
