/// <summary>
/// On activation fires whichever of the single explosion and the explosion series is assigned,
/// skipping the unset one.
/// </summary>
public class BossExplosion : BossResource
{
	public Explosion mExplosion;

	public ExplosionSeries mExplosionSeries;

	public override void Activate()
	{
		if (this.mExplosion != null)
		{
			this.mExplosion.Activate();
		}
		if (this.mExplosionSeries != null)
		{
			this.mExplosionSeries.Activate();
		}
	}
}
