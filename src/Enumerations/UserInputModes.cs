/*
 * Nine user input modes, from Build, which is 0 and the default, to FireControl.
 */
namespace SeltaVel.Core.Enumerations;

public enum UserInputModes
{
	Build,
	VehicleControl,
	Map,
	General,
	Strategic,
	FreeCam,
	Citizens,
	Empire,
	FireControl
}
