/// <summary>
/// The equipment slots of a fighter; both hands take weapons and shields.
/// </summary>
public enum BodyPart
{
	Head,
	Chest,
	Legs,
	LeftHand,
	RightHand
}
