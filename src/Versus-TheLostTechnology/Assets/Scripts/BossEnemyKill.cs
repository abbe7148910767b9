/// <summary>
/// Kills every enemy in mEnemies when the boss activates this resource.
/// </summary>
public class BossEnemyKill : BossResource
{
	public Enemy[] mEnemies;

	public override void Activate()
	{
		for (int i = 0; i < this.mEnemies.Length; i++)
		{
			this.mEnemies[i].Die();
		}
	}
}
