/*
 * One changelog entry that ties a description to a version, a change type and a tag, with a
 * release date filled in later. Entries sort by version, then type, then tag, then description,
 * and they can be printed with or without the date.
 */
using System;

namespace SeltaVel.Core.ChangeControl
{
    public class Change : IComparable<Change>
    {
        public readonly string Tag;
        public readonly string Description;
        public readonly V Version;
        public readonly ChangeType Type;

        public DateTime DateOfRelease { get; set; }

        public Change(V version, ChangeType type, string tag, string description)
        {
            Version = version;
            Description = description;
            Type = type;
            Tag = tag;
        }

        /// <summary>
        /// With includeDate set, the full ToString is used, which puts the short date in front.
        /// </summary>
        public string ToString(bool includeDate)
        {
            if (includeDate)
            {
                return ToString();
            }

            return $"v{Version} [{Type}] <{Tag}>: {Description}";
        }

        /// <summary>
        /// A date that was never assigned prints as DateTime's default value.
        /// </summary>
        public override string ToString()
        {
            return $"{DateOfRelease.ToShortDateString()} || v{Version} [{Type}] <{Tag}>: {Description}";
        }

        /// <summary>
        /// Types compare in enum order; tags and descriptions use culture-sensitive string
        /// comparison.
        /// </summary>
        public int CompareTo(Change v)
        {
            if (Version == v.Version)
            {
                if (Type == v.Type)
                {
                    if (Tag == v.Tag)
                    {
                        return Description.CompareTo(v.Description);
                    }

                    return String.Compare(Tag, v.Tag);
                }

                return Type.CompareTo(v.Type);
            }

            return Version.CompareTo(v.Version);
        }
    }
}
