/*
 * Collects appended text for integration tests and can print it, return the last message or wipe
 * it.
 */
namespace SeltaVel.Core.IntegrationTests.Manager
{
    public interface ILogger
    {
        string Print();

        void Append(string text);

        string LastMessage { get; }

        void Wipe();

        bool HasAnything { get; }
    }
}
