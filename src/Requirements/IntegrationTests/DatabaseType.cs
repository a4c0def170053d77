namespace Requirements.IntegrationTests
{
    /// <summary>
    /// Where the global database keeps its master file.
    /// </summary>
    public enum DatabaseType
    {
        VisualStudio,
        InGame,
        TemporaryTest
    }
}
