using System;

namespace Requirements.IntegrationTests
{
    /// <summary>
    /// Dictates where integration tests are included in gameplay.<br/>
    /// This is an attribute, so you can additively add it to integration tests as you like.<br/><br/>
    /// Example:<br/>
    /// [Usage(TestUsage.IncludeForVisualStudio|TestUsage.IncludeForDevelopers, "This test is for Visual Studio and Developers.")]
    /// </summary>
    [AttributeUsage(AttributeTargets.Class,AllowMultiple = true,Inherited = false)]
    public class UsageAttribute : Attribute
    {
        /// <summary>
        /// Flags. The manager drops a test for Ignore only when Ignore is the whole value; mixed
        /// with other flags, those flags decide.
        /// </summary>
        public TestUsage Usage { get; }
        public string Message { get; }

        public UsageAttribute(TestUsage usage, string message)
        {
            Usage = usage;
            Message = message;
        }

        /// <summary>
        /// Shows in the command list unless TestUsage.Ignore is set.
        /// </summary>
        public UsageAttribute(TestUsage usage)
        {
            Usage = usage;
            // Empty rather than null, so callers can show the message without a null check.
            Message = "";
        }
    }
}
