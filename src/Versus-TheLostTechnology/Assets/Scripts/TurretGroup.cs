/// <summary>
/// Flags its turrets as group members in Awake and makes all of them fire together on each
/// Activate.
/// </summary>
public class TurretGroup : BossResource
{
	public WeaponTurret[] mTurrets;

	private void Awake()
	{
		for (int i = 0; i < this.mTurrets.Length; i++)
		{
			this.mTurrets[i].PartOfGroup = true;
		}
	}

	public override void Activate()
	{
		for (int i = 0; i < this.mTurrets.Length; i++)
		{
			this.mTurrets[i].Shoot(false);
		}
	}
}
