/*
 * Downloads a developer news feed and a bug list as JSON text and turns them into Feed and Bugs
 * objects. Constructing a DeveloperFeed starts one coroutine per download. Each coroutine waits
 * for its request, parses the text with ParseFeed, stores the result and then calls the matching
 * abstract hook, so a subclass learns of the data only through OnLoadOfFeed or OnLoadOfBugs. Feed
 * holds FeedItem entries and Bugs holds Bug entries, both built on FeedBaseItem's identifier, item
 * version and runtime state, with fluent setters for building content in code.
 */
namespace SeltaVel.Core.DeveloperFeed
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using ChangeControl;
    using JsonPlus;
    using Newtonsoft.Json;
    using Timing;
    using UnityEngine;
    using UnityEngine.Networking;

    public abstract class DeveloperFeed
    {
        /// <summary>
        /// Stays null until the feed download has finished and parsed; a failed parse leaves it
        /// null and skips the hook.
        /// </summary>
        public Feed TheFeed { get; set; } = null;

        public Bugs TheBugs { get; set; } = null;

        protected DeveloperFeed()
        {
            // Both coroutines start during construction, so the hooks run later, after the
            // constructor has returned, in whichever order the downloads finish.
            CoroutineLaunch.StartThisCoroutine(RetrieveFeed());
            CoroutineLaunch.StartThisCoroutine(RetrieveBugs());
        }

        protected abstract void OnLoadOfBugs(Bugs bugs);

        protected abstract void OnLoadOfFeed(Feed feed);

        private IEnumerator RetrieveFeed()
        {
            using (var www = new WWW("https://feed.example/Feed/master/Feed.txt"))
            {
                // Yielding the request suspends the coroutine until the download completes.
                yield return www;
                if (www.isDone)
                    if (ParseFeed(www.text, out Feed theFeed))
                    {
                        TheFeed = theFeed;
                        OnLoadOfFeed(TheFeed);
                    }
            }
        }

        private IEnumerator RetrieveBugs()
        {
            using (var www = new WWW("https://feed.example/Feed/master/Bugs.txt"))
            {
                yield return www;
                if (www.isDone)
                    if (ParseFeed(www.text, out Bugs theBugs))
                    {
                        TheBugs = theBugs;
                        OnLoadOfBugs(TheBugs);
                    }
            }
        }

        /// <summary>
        /// Blank or whitespace-only text yields false with the default value; otherwise success
        /// depends only on the converted result being non-null.
        /// </summary>
        public bool ParseFeed<T>(string rawFeed, out T feed)
        {
            if (string.IsNullOrEmpty(rawFeed) || string.IsNullOrWhiteSpace(rawFeed))
            {
                feed = default(T);
                return false;
            }

            feed = Helper.ConvertJsonText<T>(rawFeed, TypeNameHandling.None, PreserveReferencesHandling.None);
            if (feed != null) return true;

            return false;
        }
    }

    public class Feed
    {
        public DateTime Date { get; set; } = DateTime.Now;

        public string Author { get; set; } = "Sam (lead developer)";

        public bool Display { get; set; } = true;

        public string Title { get; set; } = "";

        public string Summary { get; set; } = "";


        public List<FeedItem> Items = new List<FeedItem>();

        public Feed(string author, string title, string summary)
        {
            Author = author;
            Title = title;
            Summary = summary;
            Display = true;
        }

        /// <summary>
        /// Returns the same instance so the call can be chained while building a feed.
        /// </summary>
        public Feed DisableMainMessage()
        {
            Display = false;
            return this;
        }

        /// <summary>
        /// Items.Last() is the entry just added, returned so further setters can be chained on it.
        /// </summary>
        public FeedItem AddItemWithToolTip(Guid guid, string heading, string content, string tooltip, string url = "")
        {
            Items.Add(
                new FeedItem(guid, heading, content)
                {
                    ToolTip = tooltip,
                    UrlLink = url
                }
            );

            return Items.Last();
        }

        public FeedItem AddItem(Guid guid, string heading, string content, string url = "")
        {
            Items.Add(
                new FeedItem(guid, heading, content)
                {
                    UrlLink = url
                }
            );

            return Items.Last();
        }
    }

    public class FeedItem : FeedBaseItem
    {
        /// <summary>
        /// Derived from UrlLink and excluded from JSON, so it is never read from or written to the
        /// feed text.
        /// </summary>
        [JsonIgnore]
        public bool HasUrl => !string.IsNullOrEmpty(UrlLink);

        public V DisplayAtAndAboveThisVersion { get; set; } = new V(0, 0, 0);

        public string Heading { get; set; } = "";

        public string Content { get; set; } = "";

        public string UrlLink { get; set; } = "";

        public Color ColorTint { get; set; } = Color.white;

        public string ToolTip { get; set; } = "";

        public DateTime ExpiryTime { get; set; } = new DateTime(2100, 1, 1);

        public FeedItem()
        {
        }

        public FeedItem(Guid itemGuid, string content) : base(itemGuid)
        {
            Content = content;
        }

        public FeedItem(Guid itemGuid, string heading, string content) : base(itemGuid)
        {
            Heading = heading;
            Content = content;
        }

        public FeedItem SetUrl(string url)
        {
            UrlLink = url;
            return this;
        }

        public FeedItem SetToolTip(string tip)
        {
            ToolTip = tip;
            return this;
        }

        public FeedItem SetItemVersion(int i)
        {
            ItemVersion = i;
            return this;
        }
    }

    /// <summary>
    /// Shared base for feed and bug entries: ItemGuid identifies an entry and ItemVersion is stored
    /// with it, while State is kept only at runtime.
    /// </summary>
    public abstract class FeedBaseItem : IFeedItem
    {
        public Guid ItemGuid { get; set; }
        public int ItemVersion { get; set; } = 0;
        
        // State is RUNTIME state, we don't want to store it, ever
        [JsonIgnore]
        public ItemState State { get; set; } = ItemState.Okay;

        public FeedBaseItem()
        {
        }

        protected FeedBaseItem(Guid itemGuid)
        {
            ItemGuid = itemGuid;
        }
    }

    public class Bugs
    {
        public List<Bug> BugList { get; set; } = new List<Bug>();

        /// <summary>
        /// Uses the constructor that takes no fixed value, so the new bug starts out unfixed.
        /// </summary>
        public Bug AddBug(Guid id, string title, string description, string url)
        {
            BugList.Add(new Bug(id, title, description, url));

            return BugList.Last();
        }
    }

    public class Bug : FeedBaseItem
    {
        /// <summary>
        /// True when VersionFixed.Major is anything but 9; the property default and the
        /// four-argument constructor both use V(9, 9, 9), so a bug reads as unfixed until
        /// SetVersionFixed or the five-argument constructor supplies another value.
        /// </summary>
        [JsonIgnore]
        public bool IsFixedYet => VersionFixed.Major != 9;

        [JsonIgnore]
        public bool HasUrl => !string.IsNullOrEmpty(UrlLink);

        public V VersionFixed { get; set; } = new V(9, 9, 9);

        public V VersionCreated { get; set; } = new V(0, 0, 0);

        public string Title { get; set; } = "";

        public string Description { get; set; } = "";

        public string UrlLink { get; set; } = "";

        public string ToolTip { get; set; } = "";

        public Bug()
        {
        }

        public Bug(Guid itemGuid, V versionFixed, string title, string description, string url) : base(
            itemGuid)
        {
            VersionFixed = versionFixed;
            Description = description;
            Title = title;
            UrlLink = url;
        }

        public Bug(Guid itemGuid, string title, string description, string url) : base(itemGuid)
        {
            VersionFixed = new V(9, 9, 9);
            Description = description;
            Title = title;
            UrlLink = url;
        }

        public Bug SetVersionFixed(V v)
        {
            VersionFixed = v;
            return this;
        }

        public Bug SetItemVersion(int i)
        {
            ItemVersion = i;
            return this;
        }

        public Bug SetToolTip(string tip)
        {
            ToolTip = tip;
            return this;
        }
    }

    /// <summary>
    /// Implements both hooks as no-ops, so loaded data is only available through TheFeed and
    /// TheBugs once each download finishes.
    /// </summary>
    public class SimpleFeed : DeveloperFeed
    {
        protected override void OnLoadOfBugs(Bugs bugs)
        {
        }

        protected override void OnLoadOfFeed(Feed feed)
        {
        }
    }
}
