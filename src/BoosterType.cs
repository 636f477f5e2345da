namespace InAppPurchaser
{
	/// <summary>
	/// The in-fight boosters: heal, rage and shield.
	/// </summary>
	public enum BoosterType
	{
		Health,
		Rage,
		Shield
	}
}
