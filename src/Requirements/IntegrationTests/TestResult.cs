using System;

namespace Requirements.IntegrationTests
{
    /// <summary>
    /// Holds the output of the test.
    /// </summary>
    public class TestResult
    {
        public bool Pass { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// Public fields are serialized by Json.NET just like the properties above.
        /// </summary>
        public Version GameVersion;
        public DateTime Date;
    }
}
