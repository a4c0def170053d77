/*
 * Picks a save location that an optional file named _filename can redirect. GetSaveLocation calls
 * GetAltPath, which uses TryDifferentApproaches to look for that file in a fixed order of folders
 * and stops at the first one where it exists. If the file holds a path, that path is used only
 * when it is an existing directory with read and write access; when FileContentsIsAPath is false,
 * the text is returned as it is. Any other outcome, including an exception, gives the safe
 * default. Every step appends to the shared _builder, which GetSaveLocation logs once; the builder
 * keeps its text across calls on the same instance.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;
using SeltaVel.Core.FilePermissions;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Core.Constants
{
    public class AltPathFinder
    {
        private readonly string _filename;
        private readonly string _safeDefault;
        private StringBuilder _builder = new StringBuilder();

        /// <summary>
        /// When true, which is the default, the file's contents are checked as a directory; when
        /// false, they are returned unchanged.
        /// </summary>
        public bool FileContentsIsAPath { get; set; } = true;

        public AltPathFinder(string filename, string safeDefault)
        {
            this._filename = filename;
            this._safeDefault = safeDefault;
        }

        /// <summary>
        /// filePath ends up holding the last candidate file path that was tested, even when no file
        /// was found, because the out parameters write through to it at once.
        /// </summary>
        public string GetSaveLocation(out string filePath)
        {
            filePath = "";

            string found = "";

            try
            {
                found = GetAltPath(out filePath);
            }
            catch (Exception ex)
            {
                AdvLogger.LogException("Alt Path Finder threw the following (so using a default path)", ex,
                    LogOptions._AlertDevInGame);
                found = SafeDefaultDataPath();
            }

            AdvLogger.LogInfo(_builder.ToString(), LogOptions.None);

            return found;
        }

        private string SafeDefaultDataPath()
        {
            return _safeDefault;
        }

        private string GetAltPath(out string changeDirFile)
        {
            string safeDefaultPath = SafeDefaultDataPath();

            if (TryDifferentApproaches(out changeDirFile))
            {
                _builder.AppendLine("Checking for " + changeDirFile + " to provide an alternative " + _filename + "...");
                // The whole file is read, and only trailing CR and LF are trimmed below, so the
                // file should hold a single path. For example, "D:\Saves\r\n" becomes "D:\Saves",
                // while a relative path resolves against the current directory.
                string line = File.ReadAllText(changeDirFile);

                if (FileContentsIsAPath)
                {
                    _builder.AppendLine("Read " + line + " from file. Will now try and check to see if it is a complete path.");
                    //protect against malformed path, /. etc
                    string pathRationalised = Path.GetFullPath(line.TrimEnd('\r', '\n'));

                    if (Directory.Exists(pathRationalised))
                    {
                        var permissionChecker = new PermissionChecker(pathRationalised);
                        // Both access flags must be true. An existing folder that fails either
                        // check falls back to the default and does not move on to another
                        // candidate.
                        if (permissionChecker.ReadAccess && permissionChecker.WriteAccess)
                        {
                            _builder.AppendLine("... contents was " + line + " which was rationalised as " + pathRationalised +
                                                " and will be used.");
                            return pathRationalised;
                        }

                        _builder.AppendLine(
                            $"... content was {line} which was rationalised as {pathRationalised} but read access was {permissionChecker.ReadAccess} and write access was {permissionChecker.WriteAccess} so returning {safeDefaultPath}");
                        return safeDefaultPath;
                    }

                    _builder.AppendLine("... contents was " + line + " which was rationalised as " + pathRationalised +
                                        " but did not exist so returning " + safeDefaultPath + ".");

                    return safeDefaultPath;
                }

                // Raw mode returns the text untouched, including any trailing newline, and does
                // not check that it exists.
                _builder.AppendLine($"Found a {line.Length} length string and returning it");
                return line;
            }

            _builder.AppendLine("... found no " + _filename + " file next to the executable so using " + safeDefaultPath +
                                ".");
            return safeDefaultPath;
        }

        /// <summary>
        /// Order matters: the first candidate file that exists wins, so a file in the current
        /// directory overrides one beside the assembly. Each approach overwrites path, so a miss
        /// leaves it holding the last candidate tried. The Application.dataPath probes are skipped
        /// when Get.IsInGame is false.
        /// </summary>
        private bool TryDifferentApproaches(out string path)
        {
            path = "";

            if (EmptyPathCall(ref path))
            {
                _builder.AppendLine("Empty IO.Path call succeeded");
                return true;
            }
            else if (AssemblyCalls(ref path))
            {
                _builder.AppendLine("Assembly calls succeeded");
                return true;
            }
            else if (CommandLineArgs(ref path))
            {
                _builder.AppendLine("Command line calls succeeded");
                return true;
            }
            else if (Get.IsInGame && ApplicationDataPath(ref path, 1))
            {
                _builder.AppendLine("App.Datapath +1 call succeeded");
                return true;
            }
            else if (Get.IsInGame && ApplicationDataPath(ref path, 2))
            {
                _builder.AppendLine("App.Datapath +2 call succeeded");
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool CommandLineArgs(ref string path)
        {
            // Uses the folder of the first command-line argument. A null directory name becomes
            // empty, so Test then checks for the bare file name relative to the current directory.
            path = Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]) ?? "";
            return Test(ref path);
        }

        private bool EmptyPathCall(ref string path)
        {
            path = Path.GetFullPath(".");
            return Test(ref path);
        }

        private bool AssemblyCalls(ref string path)
        {
            // Falls back to the executing assembly when there is no entry assembly.
            var assembly = Assembly.GetEntryAssembly();
            assembly = assembly ?? Assembly.GetExecutingAssembly();
            path = Path.GetDirectoryName(assembly.Location);
            return Test(ref path);
        }

        /// <summary>
        /// For example, a dataPath of /Game/Game_Data gives /Game after one level and its parent
        /// after two, and _filename is then appended by Test.
        /// </summary>
        private bool ApplicationDataPath(ref string path, int upLevels)
        {
            try
            {
                path = Application.dataPath;

                for (int i = 0; i < upLevels; i++)
                {
                    path = Path.GetDirectoryName(path);
                }

                return Test(ref path);
            }
            catch (SecurityException)
            {
                AdvLogger.LogWarning(
                    "Caught a security exception whilst trying to access Application.dataPath. Only relevant to unit tests.",
                    LogOptions.None);
                return false;
            }
        }

        /// <summary>
        /// Overwrites path with the combined candidate file path, which is why callers receive a
        /// file path, not a folder, in their out value.
        /// </summary>
        private bool Test(ref string path)
        {
            path = Path.Combine(path, _filename);
            _builder.AppendLine("Checking for optional file: " + path);

            return File.Exists(path);
        }
    }
}
