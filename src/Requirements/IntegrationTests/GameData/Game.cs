
namespace Requirements.IntegrationTests.GameData
{
    /// <summary>
    /// This contains information about the game
    /// </summary>
    public class Game:IGame
    {
        /// <summary>
        /// The game version, set once at construction.
        /// </summary>
        public System.Version Version { get; }

        public Game(System.Version version)
        {
            Version = version;
        }
    }
}
