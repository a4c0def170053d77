/*
 * Holds process-wide static state: the constants, the current Game, two camera caches, the user
 * input state, a type registry and the path helpers. Initialise replaces Game. It builds
 * PermanentPaths and ProfilePaths only when both folders are given, and otherwise leaves them
 * null. Building them creates folders on disk.
 */
using System.IO;

namespace SeltaVel.Core.Constants
{
    /// <summary>
    /// Accessor that enables constant variables to be read from provide easy access to important settings
    /// </summary>
    public static class Get
    {
        public const string ApiCompatibility = "2017.4.25f1";

        /// <summary>
        /// A fixed time step in seconds; 0.025 gives 40 steps per second.
        /// </summary>
        public const float FixedDt = 0.025f;
        
        public static ImportantPaths PermanentPaths { get; private set; }
        public static ImportantPathsWithProfile ProfilePaths { get; private set; }

        /// <summary>
        /// Simply the negation of IsUnitTesting; AltPathFinder uses it to skip the
        /// Application.dataPath probes.
        /// </summary>
        public static bool IsInGame => !IsUnitTesting;
        public static bool IsUnitTesting { get; set; } = false;
        public static bool IsDebugBuild { get; set; } = true;

        public static Game Game { get; private set; } = new Game() {GameName = "Unconfigured game- call Get.Initialise"};
        public static CameraData CamData = new CameraData();
        public static CameraData SecondCamData = new CameraData();
        public static UserInput UserInput= new UserInput();
        public static Types ClassTypes = new Types();

        /// <summary>
        /// Each call creates a new Game, so versions set on the previous Game object are not
        /// carried over, and both path objects read their game name from the new one.
        /// </summary>
        public static void Initialise(string gameName, string documentsFolder, string streamingFolder)
        {
            Game = new Game()
            {
                GameName = gameName
            };

            if (null != documentsFolder && null != streamingFolder)
            {
                // Trailing separators are stripped so that later joins of the form folder + "/" +
                // name do not double the separator.
                documentsFolder = documentsFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                streamingFolder = streamingFolder.TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar );
                
                PermanentPaths = new ImportantPaths(Game, documentsFolder, streamingFolder);
                ProfilePaths = new ImportantPathsWithProfile(Game, documentsFolder, streamingFolder);
            }
        }
    }

    public class Types
    {
        public System.Collections.Generic.Dictionary<string, System.Type> AllTypes = new System.Collections.Generic.Dictionary<string, System.Type>();
    }
}
