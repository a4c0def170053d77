/*
 * Four-part version number, Major.Minor.Sub.Build, used as a dictionary key and as a sort key
 * throughout the change log. Equality and hashing cover all four parts, and ordering compares them
 * in that order of priority. ToString drops zero parts only from the end. The read-only fields are
 * marked JsonProperty so that JSON serialisation reads and writes them.
 */
using System;
using Newtonsoft.Json;

namespace SeltaVel.Core.ChangeControl
{
    /// <summary>
    /// A custom version number
    /// </summary>
    public struct V : IComparable<V>
    {
        /// <summary>
        /// Should change very rarely
        /// </summary>
        [JsonProperty]
        public readonly int Major;

        /// <summary>
        /// For when the Major version doesn't quite capture the extent of the change
        /// </summary>
        [JsonProperty]
        public readonly int Minor;

        /// <summary>
        /// For when the Minor version doesn't quite capture the extent of the change
        /// </summary>
        [JsonProperty]
        public readonly int Sub;

        /// <summary>
        /// The Game build that this version is associated with.
        /// </summary>
        [JsonProperty]
        public readonly int Build;

        public V(int major, int minor, int sub, int build)
        {
            Major = major;
            Minor = minor;
            Sub = sub;
            Build = build;
        }

        /// <summary>
        /// The shorter constructors fill the missing parts with 0, which ToString then leaves out.
        /// </summary>
        public V(int major, int minor, int sub)
        {
            Major = major;
            Minor = minor;
            Sub = sub;
            Build = 0;
        }

        public V(int major, int minor)
        {
            Major = major;
            Minor = minor;
            Sub = 0;
            Build = 0;
        }

        public override string ToString()
        {
            if (Build == 0)
            {
                if (Sub == 0)
                {
                    if (Minor == 0)
                    {
                        return $"{Major}";
                    }

                    return $"{Major}.{Minor}";
                }

                return $"{Major}.{Minor}.{Sub}";
            }

            return $"{Major}.{Minor}.{Sub}.{Build}";
        }



        /// <summary>
        /// Boxed comparison; anything that is not a V is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is V)
            {
                V d = (V)obj;
                return d.Major == Major && d.Minor == Minor && d.Sub == Sub && d.Build == Build;
            }

            return false;
        }

        public bool Equals(V other)
        {
            return Major == other.Major && Minor == other.Minor && Sub == other.Sub && Build == other.Build;
        }

        /// <summary>
        /// Each running value is multiplied by 397 before the next part is XORed in, so swapped
        /// parts such as 1.2 and 2.1 usually hash differently; unchecked lets the products wrap
        /// around.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Major;
                hashCode = (hashCode * 397) ^ Minor;
                hashCode = (hashCode * 397) ^ Sub;
                hashCode = (hashCode * 397) ^ Build;
                return hashCode;
            }
        }

        /// <summary>
        /// Compares field by field like Equals(V), so == and dictionary lookups agree.
        /// </summary>
        public static bool operator ==(V a, V b)
        {
            return a.Major == b.Major && a.Minor == b.Minor && a.Sub == b.Sub && a.Build == b.Build;
        }

        public static bool operator !=(V a, V b)
        {
            return !(a == b);
        }

        public int CompareTo(V v)
        {
            if (Major == v.Major)
            {
                if (Minor == v.Minor)
                {
                    if (Sub == v.Sub)
                    {
                        return Build.CompareTo(v.Build);
                    }
                    else
                    {
                        return Sub.CompareTo(v.Sub);
                    }
                }
                else
                {
                    return Minor.CompareTo(v.Minor);
                }
            }
            else
            {
                return Major.CompareTo(v.Major);
            }
        }


    }
}
