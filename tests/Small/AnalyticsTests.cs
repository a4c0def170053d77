/*
 * Tests event logging through A and the static hooks AnalyticsInterface, UnityInterface and
 * OpenUrl, using two counting fakes. Consent returns a settable answer and counts each read of
 * UsingAnalytics; Engine counts restarts. The constructor sets A._allow to unknown, installs
 * Consent and clears Analytics.Events under its lock. Dispose clears the static fields again, so
 * no test sees another test's answer or hooks.
 */
using System.Collections.Generic;
using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.UnityCallbacks;
using UnityEngine.Analytics;
using Xunit;

namespace SeltaVel.Core.Tests.Small
{
    /// <summary>
    /// Job 6: the analytics gate and the engine hooks.
    /// </summary>
    public class AnalyticsTests : System.IDisposable
    {
        /// <summary>
        /// Asked counts each read of UsingAnalytics, which is how the tests tell whether an answer
        /// was kept or asked again.
        /// </summary>
        private class Consent : IAnalyticsInterface
        {
            public YesNo Answer = YesNo.unknown;
            public int Asked, PrivacyPages;
            public List<bool> OptOutChecks = new List<bool>();

            public YesNo UsingAnalytics
            {
                get
                {
                    Asked++;
                    return Answer;
                }
            }

            public void OpenPrivacyPage() => PrivacyPages++;

            public void CheckOptOutStatus(bool silent) => OptOutChecks.Add(silent);
        }

        private class Engine : IUnityInterface
        {
            public int Restarts;

            public void RestartGame() => Restarts++;
        }

        private readonly Consent _consent = new Consent();

        public AnalyticsTests()
        {
            A._allow = YesNo.unknown;
            AnalyticsInterface.Internal = _consent;
            // Analytics.Events is shared static state, so it is cleared under its own lock.
            lock (Analytics.Events)
                Analytics.Events.Clear();
        }

        public void Dispose()
        {
            A._allow = YesNo.unknown;
            AnalyticsInterface.Internal = null;
            UnityInterface.Internal = null;
        }

        [Fact]
        public void EventsAreSentOnlyOnceTheUserHasAgreed()
        {
            // Undecided: nothing is sent, and the next event asks again.
            A.LogCustomEvent(EventName.EnteringDesigner);
            // The first read of UsingAnalytics returned unknown, so nothing was recorded.
            Assert.Empty(Analytics.Events);

            _consent.Answer = YesNo.yes;
            // The trailing key has no value and is dropped, leaving two entries.
            A.LogCustomEventWithData(EventName.Settings, "volume", 7, "music", false, "dangling");

            KeyValuePair<string, IDictionary<string, object>> sent = Assert.Single(Analytics.Events);
            Assert.Equal("Settings", sent.Key);
            Assert.Equal(2, sent.Value.Count);
            Assert.Equal(7, sent.Value["volume"]);
            Assert.Equal(false, sent.Value["music"]);
            // Two asks: one for the undecided event and one for this event.
            Assert.Equal(2, _consent.Asked);

            // A yes is kept: the interface is not asked again.
            A.LogCustomEvent("Branch");
            Assert.Equal(2, Analytics.Events.Count);
            // An event with no data is recorded with a null payload; the kept yes means no third
            // ask.
            Assert.Null(Analytics.Events[1].Value);
            Assert.Equal(2, _consent.Asked);
        }

        [Fact]
        public void NoAndDependsBothKeepEventsBack()
        {
            // A no is kept after one ask, so the later yes is never read and nothing is sent.
            _consent.Answer = YesNo.no;
            A.LogCustomEvent(EventName.Socials);
            _consent.Answer = YesNo.yes;
            A.LogCustomEvent(EventName.Socials);
            Assert.Empty(Analytics.Events);
            Assert.Equal(1, _consent.Asked);

            // Depends also refuses.
            A._allow = YesNo.depends;
            Assert.False(A.AllowAnalytics());
            Assert.Empty(Analytics.Events);

            // With no interface handed in, the answer is unknown.
            AnalyticsInterface.Internal = null;
            A._allow = YesNo.unknown;
            Assert.False(A.AllowAnalytics());
            Assert.Equal(YesNo.unknown, A._allow);
        }

        [Fact]
        public void EngineHooksReachWhateverTheGameHandedIn()
        {
            // Nothing handed in: the calls do nothing.
            AnalyticsInterface.Internal = null;
            // With nothing installed these calls do nothing and throw nothing.
            AnalyticsInterface.OpenPrivacyPage();
            UnityInterface.RestartGame();

            AnalyticsInterface.Internal = _consent;
            AnalyticsInterface.OpenPrivacyPage();
            AnalyticsInterface.CheckOptOutStatus(true);
            Assert.Equal(1, _consent.PrivacyPages);
            Assert.Equal(new[] { true }, _consent.OptOutChecks);

            var engine = new Engine();
            UnityInterface.Internal = engine;
            UnityInterface.RestartGame();
            Assert.Equal(1, engine.Restarts);

            var opened = new List<string>();
            // Records the URL and appends the browser flag; removed in finally so the static event
            // does not keep this handler after the test.
            System.Action<string, bool> open = (url, browser) => opened.Add(url + (browser ? " in browser" : ""));
            OpenUrl.CallbackToOpen += open;
            try
            {
                // Open without a second argument passes false for the browser flag.
                OpenUrl.Open("http://127.0.0.1/privacy");
                OpenUrl.Open("http://127.0.0.1/manual", true);
            }
            finally
            {
                OpenUrl.CallbackToOpen -= open;
            }
            Assert.Equal(new[] { "http://127.0.0.1/privacy", "http://127.0.0.1/manual in browser" }, opened);
        }
    }
}
