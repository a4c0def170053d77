namespace Requirements.IntegrationTests
{
    /// <summary>
    /// What one Run of a test reports. Running means call again next frame.
    /// </summary>
    public enum TestCompletion
    {
        NoSteps,
        Running,
        Failed,
        Complete,
        CompleteWithErrors
    }
}
