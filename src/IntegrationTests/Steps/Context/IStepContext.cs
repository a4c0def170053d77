/*
 * Builds comment text for a test step, with or without an exception.
 */
using System;

namespace SeltaVel.Core.IntegrationTests.Steps.Context
{
    public interface IStepContext
    {
        string FormComment(string doingNow);

        string FormComment(Exception e, string doingNow);
    }
}
