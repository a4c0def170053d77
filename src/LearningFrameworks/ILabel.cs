/*
 * A labelled interval with settable float start and stop times.
 */
namespace SeltaVel.Core.LearningFrameworks
{
    public interface ILabel
    {
        float StartTime { get; set; }

        float StopTime { get; set; }
    }
}
