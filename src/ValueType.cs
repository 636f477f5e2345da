/// <summary>
/// The currency a price is paid in. Coin and Gold both name gold: the shop checks Gold, the
/// accept-buy window checks Coin.
/// </summary>
public enum ValueType
{
	Coin,
	Gold,
	Crystal,
	InApp
}
