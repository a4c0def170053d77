using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SeltaVel.Core.DeveloperFeed;
using SeltaVel.Core.Timing.Internal;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Small
{
    /// <summary>
    /// Job 5: the developer feed, downloaded from a server on 127.0.0.1 that the test starts.
    /// </summary>
    public class DeveloperFeedTests : SmallWorld
    {
        private readonly HttpListener _server = new HttpListener();
        /// <summary>
        /// Maps a request path to the body served for it; the serving thread reads it under a lock.
        /// </summary>
        private readonly Dictionary<string, string> _files = new Dictionary<string, string>();
        /// <summary>
        /// Incremented with Interlocked on the serving thread and read with Volatile.Read on the
        /// test thread.
        /// </summary>
        private int _served;

        public DeveloperFeedTests()
        {
            // Port 0 lets the system choose a free port; the probe is stopped at once so the
            // HttpListener can take the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            _server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _server.Start();
            // A background thread does not keep the process alive if the listener is never closed.
            new Thread(Serve) { IsBackground = true }.Start();

            // The feed names its own host; the stand-in's setting sends it to this server instead.
            WWW.HttpRedirectBase = "http://127.0.0.1:" + port;
            // Drops any runner left from an earlier test before a new one is created.
            CoroutineRunner.i = null;
            new GameObject("coroutine runner").AddComponent<CoroutineRunner>();
        }

        /// <summary>
        /// Clears the redirect and the runner, then closes the listener, which makes the blocked
        /// GetContext throw and end Serve, and finally lets the base class reset frames and delete
        /// the temporary folder.
        /// </summary>
        public override void Dispose()
        {
            WWW.HttpRedirectBase = null;
            CoroutineRunner.i = null;
            _server.Close();
            base.Dispose();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // Blocks until a request arrives; once the listener is closed it throws, and
                    // the catch ends the loop.
                    HttpListenerContext context = _server.GetContext();
                    string body;
                    lock (_files)
                        _files.TryGetValue(context.Request.Url.AbsolutePath, out body);
                    // An unknown path gets 404 with the body "Not found", and that request still
                    // counts as served.
                    context.Response.StatusCode = body == null ? 404 : 200;
                    byte[] bytes = Encoding.UTF8.GetBytes(body ?? "Not found");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                    Interlocked.Increment(ref _served);
                }
            }
            catch (Exception)
            {
                // The listener was closed.
            }
        }

        /// <summary>
        /// Counts the calls to each load hook, so a test can check that each one fired exactly
        /// once.
        /// </summary>
        private class RecordingFeed : DeveloperFeed.DeveloperFeed
        {
            public int FeedCalls, BugCalls;

            protected override void OnLoadOfBugs(Bugs bugs) => BugCalls++;

            protected override void OnLoadOfFeed(Feed feed) => FeedCalls++;
        }

        /// <summary>Runs frames until both downloads were served and a little after, or until done says so.</summary>
        private void RunFrames(Func<bool> done)
        {
            // Ten seconds is the hard limit. When _served first reaches 2, frames keep running for
            // another 300 ms so the finished downloads can be processed, and then the loop stops.
            // In the blank-file test done is always false, so only these two limits end it.
            DateTime limit = DateTime.Now.AddSeconds(10);
            DateTime settle = DateTime.MaxValue;
            while (DateTime.Now < limit && !done())
            {
                FrameDriver.Frame();
                Thread.Sleep(5);
                if (settle == DateTime.MaxValue && Volatile.Read(ref _served) >= 2)
                    settle = DateTime.Now.AddMilliseconds(300);
                if (DateTime.Now > settle)
                    break;
            }
        }

        [Fact]
        public void FeedAndBugListAreDownloadedAndParsed()
        {
            _files["/Feed/master/Feed.txt"] =
                "{\"Date\":\"2024-05-01T00:00:00\",\"Author\":\"Sam\",\"Title\":\"Spring update\",\"Summary\":\"New hulls\",\"Display\":false," +
                "\"Items\":[{\"ItemGuid\":\"0b0f3c4e-7d3a-4a55-9a57-2f3c2a1b7e01\",\"ItemVersion\":2,\"Heading\":\"Hulls\",\"Content\":\"Three new hulls\"," +
                "\"DisplayAtAndAboveThisVersion\":\"2,1,0\",\"UrlLink\":\"http://127.0.0.1/notes\"}]}";
            // The second bug has no VersionFixed, so it keeps the default version.
            _files["/Feed/master/Bugs.txt"] =
                "{\"BugList\":[{\"Title\":\"Crash on load\",\"VersionFixed\":\"3,0,1\"},{\"Title\":\"Sinking\"}]}";

            var feed = new RecordingFeed();
            // Frames run until both hooks have fired.
            RunFrames(() => feed.FeedCalls > 0 && feed.BugCalls > 0);

            Assert.Equal(1, feed.FeedCalls);
            Assert.Equal(1, feed.BugCalls);

            Feed f = feed.TheFeed;
            Assert.Equal("Sam", f.Author);
            Assert.Equal("Spring update", f.Title);
            Assert.Equal("New hulls", f.Summary);
            Assert.False(f.Display);
            Assert.Equal(new DateTime(2024, 5, 1), f.Date);
            FeedItem item = Assert.Single(f.Items);
            Assert.Equal(new Guid("0b0f3c4e-7d3a-4a55-9a57-2f3c2a1b7e01"), item.ItemGuid);
            Assert.Equal(2, item.ItemVersion);
            Assert.Equal(2, item.DisplayAtAndAboveThisVersion.Major);
            Assert.Equal(1, item.DisplayAtAndAboveThisVersion.Minor);
            Assert.True(item.HasUrl);
            // The JSON gives no expiry, so the item keeps its default ExpiryTime.
            Assert.Equal(new DateTime(2100, 1, 1), item.ExpiryTime);

            Assert.Equal(2, feed.TheBugs.BugList.Count);
            Assert.True(feed.TheBugs.BugList[0].IsFixedYet);
            Assert.Equal(3, feed.TheBugs.BugList[0].VersionFixed.Major);
            // A bug with no fixed version keeps 9.9.9, the not-fixed marker.
            Assert.False(feed.TheBugs.BugList[1].IsFixedYet);
            Assert.False(feed.TheBugs.BugList[1].HasUrl);
        }

        [Fact]
        public void BlankOrMissingFilesLeaveTheFeedEmpty()
        {
            // The feed file holds only whitespace and no bug file is registered, so that request
            // gets a 404.
            _files["/Feed/master/Feed.txt"] = " \r\n ";

            var feed = new SimpleFeed();
            RunFrames(() => false);

            // Both downloads were answered, yet neither left a parsed result.
            Assert.Equal(2, Volatile.Read(ref _served));
            Assert.Null(feed.TheFeed);
            Assert.Null(feed.TheBugs);

            // ParseFeed returns false for the JSON literal null and for an empty string; an empty
            // object parses to a bug list with no entries.
            Assert.False(feed.ParseFeed("null", out Bugs none));
            Assert.Null(none);
            Assert.False(feed.ParseFeed("", out Feed empty));
            Assert.True(feed.ParseFeed("{}", out Bugs bugs));
            Assert.Empty(bugs.BugList);
        }
    }
}
