/// <summary>
/// A fighter's stats. Base stats by level and item bonuses are both kept in this form and added
/// field by field.
/// </summary>
public struct RagdollParameters
{
	public int attack;
	public int defence;
	public int maxHealth;
	public int rage;
	public int block;
	public int maxSpeed;

	public static RagdollParameters operator +(RagdollParameters a, RagdollParameters b)
	{
		RagdollParameters sum;
		sum.attack = a.attack + b.attack;
		sum.defence = a.defence + b.defence;
		sum.maxHealth = a.maxHealth + b.maxHealth;
		sum.rage = a.rage + b.rage;
		sum.block = a.block + b.block;
		sum.maxSpeed = a.maxSpeed + b.maxSpeed;
		return sum;
	}
}
