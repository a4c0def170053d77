/*
 * Loads changelog entries from the .txt files in a folder into the shared ConfigurationManagement.
 * Each file's name without its extension is taken as the version, and each non-blank line is a
 * pipe-separated type, tag and description record. Any exception while loading a file stops that
 * file, including a name that is not a parseable version. Entries already added from that file
 * stay in place.
 */
using System;
using System.IO;
using System.Linq;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.ChangeControl
{
    public class LogReader
    {
        private readonly FileInfo[] _files;

        public LogReader(DirectoryInfo folder)
        {
            // A missing folder gives an empty file list, so loading does nothing.
            if (folder.Exists)
            {
                _files = folder.GetFiles("*.txt");
            }
            else
            {
                _files = new FileInfo[0];
            }
        }

        public void LoadAllIntoChangeLog()
        {
            foreach (var file in _files)
            {
                LoadFileIntoChangeLog(file);
            }
        }

        private void LoadFileIntoChangeLog(FileInfo file)
        {
            try
            {
                var v = new Version(file.FileNameNoExtension());
                // The third part of the parsed Version becomes Sub and Build stays 0, so a file
                // named 1.2.3 gives V 1.2.3; a two-part name gives Sub -1, because Version reports
                // a missing part as -1.
                var version = new V(v.Major, v.Minor, v.Build); //Sub number should be the changes per build
                var lines = File.ReadAllLines(file.FullName);
                // Only the first non-blank line can be a header; if it has fewer than three
                // fields, it is skipped without an error.
                bool headline = true;
                foreach (var line in lines)
                {
                    if (string.IsNullOrWhiteSpace(line)) continue;

                    LoadLineIntoChangeLog(version, line, headline);
                    headline = false;
                }
            }
            catch
            {
                //Could not parse out version number from file, we will ignore this.
            }
        }

        /// <summary>
        /// Should be one version with multiple changes line 
        /// </summary>
        private void LoadLineIntoChangeLog(V version, string line, bool possiblyHeaderLine)
        {
            // Fields after the third are ignored, so a description containing a pipe is cut at
            // that pipe.
            var split = line.Split('|');

            if (split.Length < 3)
            {
                if (!possiblyHeaderLine)
                {
                    AdvLogger.LogError($"Could not parse the three elements required from: {line}", LogOptions._AlertDevInGame);
                }

                return;
            }

            string type = split[0];
            string tag = split[1];
            string change = split[2];

            type = type.Trim();
            tag = tag.Trim();
            change = change.Trim();

            // Accepts the word "removed", in any case, as the remove type.
            if (string.Equals(type, "removed", StringComparison.InvariantCultureIgnoreCase)) type = "remove";

            var c = ChangeType.Add;

            // Parsing ignores case. On failure TryParse sets c to the enum's zero value, and that
            // value is both logged and used for the entry.
            if (!Enum.TryParse(type, true, out c))
            {
                AdvLogger.LogError($"Could not parse the change type from: {type}, using default of {c}.", LogOptions._AlertDevInGame);
            }


            // Tags need at least 2 characters and descriptions at least 4; shorter lines are
            // logged and dropped.
            if (tag.Length >= 2 && change.Length > 3)
            {
                ConfigurationManagement.Instance.Add(new Change(version, c, tag, change));
            }
            else
            {
                AdvLogger.LogError($"Could not add a change with tag {tag} and description {change}", LogOptions._AlertDevInGame);
            }
        }
    }
}
