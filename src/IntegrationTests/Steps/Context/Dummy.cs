/*
 * Forms step comments with no context prefix; a null description becomes empty text.
 */
using System;

namespace SeltaVel.Core.IntegrationTests.Steps.Context
{
    public class Dummy : IStepContext
    {
        public string FormComment(string doingNow)
        {
            return doingNow ?? "";
        }

        public string FormComment(Exception e, string doingNow)
        {
            return doingNow + "\n\t" + e.ToString();
        }
    }
}
