namespace Requirements.IntegrationTests
{
    /// <summary>
    /// The database the testers' personal result files are merged into. No caller goes through the
    /// interface itself.
    /// </summary>
    public interface IGlobalTestResultDatabase
    {
    }
}
