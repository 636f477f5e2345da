/// <summary>
/// The player's control scheme. Values start at 1 because Settings uses 0 as "not loaded yet".
/// </summary>
public enum ControllerType
{
	Joystick = 1,
	Finger = 2
}
