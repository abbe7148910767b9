/// <summary>
/// Swaps entries in the boss's resource list. Slot mTargetIndices[i] receives mNewResources[i], so
/// the two arrays pair up by position.
/// </summary>
public class BossResourceManipulator : BossResource
{
	public Boss mBoss;

	public int[] mTargetIndices;

	public BossResource[] mNewResources;

	public override void Activate()
	{
		for (int i = 0; i < this.mTargetIndices.Length; i++)
		{
			this.mBoss.mResources[this.mTargetIndices[i]] = this.mNewResources[i];
		}
	}
}
