/// <summary>
/// Who drives a fighter: the player, the AI, or nobody (a fighter on neither side).
/// </summary>
public enum CharacterType
{
	Player,
	AI,
	Empty
}
