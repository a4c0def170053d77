/*
 * A major/minor version ordered by major first and then minor, with comparison operators built on
 * CompareTo.
 */
using System;
using Newtonsoft.Json;

namespace SeltaVel.Core.FilesAndFolders
{
    public class FileModelVersion : IComparable<FileModelVersion>
    { 
        /// <summary>
        /// Built anew on each access, so changing Major or Minor on the result never alters what
        /// Current returns next time.
        /// </summary>
        public static FileModelVersion Current => new FileModelVersion(1, 0);

        public int Major { get; set; }
        public int Minor { get; set; }

        [JsonIgnore]
        public bool IsCurrent => CompareTo(Current) == 0;

        public FileModelVersion(int major, int minor)
        {
            Major = major;
            Minor = minor;
        }

        public int CompareTo(FileModelVersion other)
        {
            if (ReferenceEquals(this, other)) return 0;
            // Any instance sorts after null; the operators call CompareTo on lhs, so lhs must not
            // be null.
            if (ReferenceEquals(null, other)) return 1;
            var majorComparison = Major.CompareTo(other.Major);
            if (majorComparison != 0) return majorComparison;
            // Minor compares as an integer, so 1.2 sorts below 1.10.
            return Minor.CompareTo(other.Minor);
        }

        public static bool operator <(FileModelVersion lhs, FileModelVersion rhs) => lhs.CompareTo(rhs) < 0;
        public static bool operator >(FileModelVersion lhs, FileModelVersion rhs) => lhs.CompareTo(rhs) > 0;
        public static bool operator <=(FileModelVersion lhs, FileModelVersion rhs) => lhs.CompareTo(rhs) <= 0;
        public static bool operator >=(FileModelVersion lhs, FileModelVersion rhs) => lhs.CompareTo(rhs) >= 0;
    }
}
