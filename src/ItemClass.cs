/// <summary>
/// The grade of an item, which picks its background and stripe sprites.
/// </summary>
public enum ItemClass
{
	Bronze,
	Silver,
	Gold
}
