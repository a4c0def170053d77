namespace Requirements.IntegrationTests
{
    /// <summary>
    /// The game a result was recorded against.
    /// </summary>
    public interface IGame
    {
        System.Version Version { get; }
    }
}
