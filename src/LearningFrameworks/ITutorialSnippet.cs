/*
 * A tutorial step with text, completed text, a voice-over and a GIF id; MarkerPosition is
 * nullable, so a step can have no marker.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.Core.LearningFrameworks
{
    public interface ITutorialSnippet
    {
        bool IsCompleted { get; set; }

        bool AssessCompletion();

        Vector3i? MarkerPosition { get; set; }

        string GifIdentifier { get; set; }

        bool IsJustInfo { get; }

        string Text { get; }

        string CompletedText { get; }

        VoiceOver VoiceOver { get; set; }
    }
}
