/*
 * Single shared store of changelog entries, with on/off filters by tag, version and change type.
 * Entries arrive through Add and its batching helpers. Each change to entries or filters clears
 * the cached lists that depend on it, and GetVersions, GetTypes, GetTags and GetSelected rebuild
 * those lists lazily on their next call. GetSelected applies all three filters, sorts the result
 * and stamps release dates based on those registered with SetReleaseDate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.ChangeControl
{
    public class ConfigurationManagement
    {
        private static ConfigurationManagement _instance;

        /// <summary>
        /// Created on first access.
        /// </summary>
        public static ConfigurationManagement Instance => _instance ?? (_instance = new ConfigurationManagement());

        private ConfigurationManagement()
        {
        }

        /// <summary>
        /// Every entry ever added, in insertion order; the nullable lists below are caches derived
        /// from it, and null means stale.
        /// </summary>
        private readonly List<Change> _changes = new List<Change>();



        private List<V> _versions = null;
        private List<string> _tags = null;
        private List<ChangeType> _types = null;
        private List<Change> _visibleChanges = null;


        /// <summary>
        /// The indexer-based getters and the selection queries throw for a missing tag, version or
        /// type key, which is why Add registers every key it sees.
        /// </summary>
        private readonly Dictionary<string, bool> _tagFilter = new Dictionary<string, bool>();
        private readonly Dictionary<V, bool> _versionFilter = new Dictionary<V, bool>();
        private readonly Dictionary<ChangeType, bool> _typeFilter = new Dictionary<ChangeType, bool>();
        private readonly Dictionary<V, DateTime> _releaseDates = new Dictionary<V, DateTime>();
        private readonly Dictionary<V, string> _releaseSummaries = new Dictionary<V, string>();

        public void SetDefaults()
        {
            GetTags().Where(t => !String.IsNullOrEmpty(t)).ToList().ForEach(t => SetTagFilter(t, true));

            var v = GetVersions();
            var vmax = v.LastOrDefault();
            SetVersionfilter(vmax, true);
            for (int i = 0; i < vmax.Build; i++)
            {
                SetVersionfilter(new V(vmax.Major, vmax.Minor, vmax.Sub, i), true);
            }
        }

        /// <summary>
        /// Version that AddToLatestVersion attaches entries to, set by the most recent
        /// SetReleaseDate call.
        /// </summary>
        private V _versionTaggingTo;

        /// <summary>
        /// Dates and summaries are keyed by exact version; this call also makes the version the
        /// target of later AddToLatestVersion calls.
        /// </summary>
        public void SetReleaseDate(V version, DateTime date, string summary = "")
        {
            _versionTaggingTo = version;
            _releaseDates[version] = date;
            _releaseSummaries[version] = summary;
        }

        /// <summary>
        /// Clears the entries, caches and filters; release dates, summaries and the tagging target
        /// stay as they are.
        /// </summary>
        public void ResetForTesting()
        {
            _changes.Clear();
            _versions = null;
            _tags = null;
            _types = null;
            _visibleChanges = null;
            _tagFilter.Clear();
            _versionFilter.Clear();
            _typeFilter.Clear();

        }

        /// <summary>
        /// New tags and types start enabled and new versions start disabled; filter choices already
        /// made are never overwritten. Empty tags get no filter entry, because GetSelected lets
        /// them through anyway.
        /// </summary>
        public void Add(params Change[] changes)
        {
            foreach (var c in changes)
            {
                _changes.Add(c);

                if (!String.IsNullOrEmpty(c.Tag))
                {
                    if (!_tagFilter.ContainsKey(c.Tag))
                    {
                        _tagFilter[c.Tag] = true;
                    }
                }



                if (!_versionFilter.ContainsKey(c.Version))
                {
                    _versionFilter[c.Version] = false;
                }


                if (!_typeFilter.ContainsKey(c.Type))
                {
                    _typeFilter[c.Type] = true;
                }
            }

            // Every cache is cleared, because any of them may now have to include the new entries.
            _versions = null;
            _tags = null;
            _types = null;
            _visibleChanges = null;
        }

        /// <summary>
        /// Distinct versions across all entries, ignoring every filter, sorted in ascending order
        /// by V.CompareTo.
        /// </summary>
        public List<V> GetVersions()
        {
            if (_versions == null)
            {
                _versions = _changes.Select(t => t.Version)
                                   .Distinct()
                                   .ToList();

                _versions.Sort();
            }

            return _versions;
        }

        /// <summary>
        /// Only types that occur in currently enabled versions; the type filter itself does not
        /// narrow this list.
        /// </summary>
        public List<ChangeType> GetTypes()
        {
            if (_types == null)
            {
                _types = _changes.Where(t => _versionFilter[t.Version])
                                 .Select(t => t.Type)
                                 .Distinct()
                                 .ToList();
            }

            return _types;
        }

        /// <summary>
        /// Distinct tags of enabled versions, which can include null or empty tags.
        /// </summary>
        public List<string> GetTags()
        {
            if (_tags == null)
            {
                _tags = _changes.Where(t => _versionFilter[t.Version])
                                .Select(t => t.Tag)
                                .Distinct()
                                .ToList();
            }

            return _tags;
        }


        /// <summary>
        /// A type that has never been seen reads as disabled instead of throwing.
        /// </summary>
        public bool GetTypefilter(ChangeType type)
        {
            bool @out;
            if (_typeFilter.TryGetValue(type, out @out))
            {
                return @out;
            }

            return false;
        }


        /// <summary>
        /// Only show changes of the enabled types
        /// </summary>
        public void SetTypeFilter(ChangeType type, bool b, bool only = false)
        {
            // With only set, every known type is switched off and this one is forced on, whatever
            // b says.
            if (only)
            {
                foreach (var k in _typeFilter.Keys.ToList()) _typeFilter[k] = false;

                b = true;
            }

            _typeFilter[type] = b;

            _tags = null;
            _visibleChanges = null;
        }

        /// <summary>
        /// Throws for a tag that no entry or SetTagFilter call has registered.
        /// </summary>
        public bool GetTagFilter(string tag)
        {
            return _tagFilter[tag];
        }

        /// <summary>
        /// An unknown tag is added to the map. With only set, all other tags are switched off and
        /// this one is forced on.
        /// </summary>
        public void SetTagFilter(string tag, bool b, bool only = false)
        {
            if (only)
            {
                foreach (var k in _tagFilter.Keys.ToList())
                {
                    _tagFilter[k] = false;
                }

                b = true;
            }
            _tagFilter[tag] = b;

            _visibleChanges = null;
        }

        /// <summary>
        /// Throws for a version that has not been registered yet.
        /// </summary>
        public bool GetVersionFilter(V version)
        {
            return _versionFilter[version];
        }

        /// <summary>
        /// Only show changes with the valid version numbers
        /// </summary>
        public void SetVersionfilter(V version, bool b, bool exclusive = false)
        {
            // exclusive switches every version off and forces this one on, whatever b says.
            if (exclusive)
            {
                foreach (var k in _versionFilter.Keys.ToList())
                {
                    _versionFilter[k] = false;
                }

                b = true;
            }
            _versionFilter[version] = b;

            // Types and tags are built from enabled versions, so they are cleared along with the
            // selection.
            _types = null;
            _tags = null;
            _visibleChanges = null;

        }



        public int TotalChangeCount => _changes.Count;

        /// <summary>
        /// An entry passes when its type and version are enabled and its tag is empty or enabled.
        /// The result is sorted with Change.CompareTo, given release dates, and cached until an
        /// entry or a filter changes.
        /// </summary>
        public List<Change> GetSelected()
        {
            if (_visibleChanges == null)
            {
                _visibleChanges = _changes.Where(t => _typeFilter[t.Type])
                                   .Where(t => String.IsNullOrEmpty(t.Tag) || _tagFilter[t.Tag])
                                  .Where(t => _versionFilter[t.Version])
                                  .ToList();

                _visibleChanges.Sort((x, y) => x.CompareTo(y));
                AssignReleaseDates();
            }


            return _visibleChanges;
            //Not multithreaded, version filter is shared and will change via the UI.
        }

        /// <summary>
        /// An exact date match wins. Otherwise an entry takes the date of the lowest registered
        /// version above its own, or the current time if none is higher. With dates for 1.1 and
        /// 1.3, a 1.2 change gets the 1.3 date and a 1.4 change gets now. The dates are written
        /// onto the shared Change objects themselves.
        /// </summary>
        private void AssignReleaseDates()
        {
            var versionKeys = _releaseDates.Keys.ToList();
            versionKeys.Sort();

            foreach (var c in _visibleChanges)
            {
                DateTime d;
                if (_releaseDates.TryGetValue(c.Version, out d))
                {
                    c.DateOfRelease = d;
                }
                else
                {
                    //OK, find the first one that changes and assign everything before it that release date

                    bool b = false;
                    for (int i = 0; i < versionKeys.Count; i++)
                    {
                        var diff = c.Version.CompareTo(versionKeys[i]);
                        if (diff < 0)
                        {
                            c.DateOfRelease = _releaseDates[versionKeys[i]];
                            b = true;
                            break;
                        }
                    }

                    if (!b)
                    {
                        c.DateOfRelease = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Makes one entry per description, all with the same version, tag and type; each one goes
        /// through Add separately, so the caches are cleared once per entry.
        /// </summary>
        public void AddManyForTheSameThing(V version, string tag, ChangeType type, params string[] changes)
        {
            foreach (var s in changes)
            {
                Add(new Change(version, type, tag, s));
            }
        }

        /// <summary>
        /// Arguments alternate tag then description, so ("UI", "Fixed x", "Audio", "Louder") makes
        /// two entries. An odd count logs an error and adds nothing.
        /// </summary>
        public void AddToLatestVersion(ChangeType type, params string[] tagThenChange)
        {
            if (tagThenChange.Length % 2 == 1)
            {
                AdvLogger.LogError($"Patch notes incorrectly formatted- not the correct number of tags and changes for {type} of version {_versionTaggingTo} with text {Strings.CommaSeparate(tagThenChange, t => t)}", LogOptions._AlertDevInGame);
                return;
            }
            var l = tagThenChange.Length / 2;

            for (int i = 0; i < l; i++)
            {
                Add(new Change(_versionTaggingTo, type, tagThenChange[i * 2], tagThenChange[(i * 2) + 1]));
            }
        }

        /// <summary>
        /// Writes one line per selected change, copies the text to the clipboard, echoes it to the
        /// console and returns it.
        /// </summary>
        public string PrintSelectedToClipboard(bool includeDate = false)
        {
            var builder = new StringBuilder();
            var c = GetSelected();

            foreach (var change in c)
            {
                builder.AppendLine(change.ToString(includeDate));
            }

            string clip = builder.ToString();
            Aux.CopyToClipboard(clip);
            System.Console.WriteLine(clip);
            return clip;
        }

        /// <summary>
        /// Looks up the exact version only; unlike AssignReleaseDates, it infers no date from later
        /// versions.
        /// </summary>
        public bool GetReleaseDate(V v, out DateTime date)
        {
            return _releaseDates.TryGetValue(v, out date);
        }

        public bool GetReleaseSummary(V v, out string summary)
        {
            return _releaseSummaries.TryGetValue(v, out summary);
        }


    }
}
