using System;

namespace SeltaVel.Core.IntegrationTests.Steps.Context
{
    /// <summary>
    /// Provides some context to the context, designed so that the tester
    /// knows what level a test has been running at while it executes.
    /// </summary>
    public class StepContext : IStepContext
    {
        private string _context;

        public StepContext(string context)
        {
            _context = context;
        }

        public string FormComment(string doingNow)
        {
            // The context prefix is separated from the message by two tabs.
            return _context + "\t\t" + doingNow;
        }

        public string FormComment(Exception e, string doingNow)
        {
            return _context + "\t\t" + doingNow + "\n\t" + e.ToString();
        }
    }
}
