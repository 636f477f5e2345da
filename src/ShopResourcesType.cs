/// <summary>
/// The resource tabs of the shop.
/// </summary>
public enum ShopResourcesType
{
	Gold,
	Energy,
	Crystal
}
