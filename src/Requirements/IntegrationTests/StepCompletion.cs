namespace Requirements.IntegrationTests
{
    /// <summary>
    /// Continue repeats the step, Failed moves on with an error, FailedAndEnd ends the test.
    /// </summary>
    public enum StepCompletion
    {
        Continue,
        Passed,
        Failed,
        FailedAndEnd
    }
}
