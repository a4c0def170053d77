/*
 * Severity of a bloom runtime log message, with Normal as the zero default.
 */
namespace SeltaVel.Core.ImageEffects.BloomRuntime
{
	public enum LogType
	{
		Normal,
		Warning,
		Error
	}
}
