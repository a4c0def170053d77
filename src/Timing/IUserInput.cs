using SeltaVel.Core.Enumerations;

namespace SeltaVel.Core.Timing
{
    /// <summary>
    /// Declared in the Timing namespace, so callers import that namespace to use it.
    /// </summary>
    public interface IUserInput
    {
        /// <summary>
        /// A label to say what sort of input is currrently used
        /// </summary>
        UserInputModes Mode { get; }

        /// <summary>
        /// Is the data being supplied to this class for the object in question
        /// </summary>
        bool IsOperatingOn(object obj);

        /// <summary>
        /// Read-only flag for drawing paths.
        /// </summary>
        bool DrawPaths { get; }
    }
}
