/// <summary>
/// The currency a price is paid in.
/// </summary>
public enum ValueType
{
	Gold,
	Crystal,
	InApp
}
