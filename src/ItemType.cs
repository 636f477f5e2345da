/// <summary>
/// The kinds of equipment item, read by name from each item's itemType attribute.
/// </summary>
public enum ItemType
{
	Weapon,
	Shield,
	Chestguard,
	Helmet,
	Boots
}
