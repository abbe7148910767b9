/*
 * Marks the respawn point when the player enters the trigger and animates the checkpoint that was
 * reached. The static mLatest holds the one most recently activated checkpoint across all
 * instances. On enable the latest one resumes its looping animation, while every other one is
 * posed at the first frame of "Activate".
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	public Animation mAnim;
	public AnimationClip[] mAnimClips;
	public GameObject mEffect;
	public CheckpointHologram mHologram;
	
	public float mActivateAnimSpeed = 4;
	public float mLoopAnimSpeed = 6;
	
	private static Checkpoint mLatest = null;
	
	void OnEnable()
	{
		if(this==mLatest)
		{
			mAnim["Loop"].speed = mLoopAnimSpeed;
			mAnim.Play("Loop",PlayMode.StopAll);
		}
		else
		{
			mAnim["Activate"].time = 0;
			mAnim.Play("Activate");
			// Sampling at time 0 and then stopping leaves the model frozen in the opening pose of
			// "Activate".
			mAnim.Sample();
			mAnim.Stop();
		}
	}
	
	void OnTriggerEnter (Collider collision)
	{
		if(collision.CompareTag("Player"))
		{
			// The start position is updated on every entry, even for the current checkpoint, 1.5
			// units above it.
			Player.StartPosition = transform.position+Vector3.up*1.5f;
			LootList.ReportCheckpoint();
			if(this!=mLatest)
			{
				mLatest = this;
				StateManager.RequestGarbageCollection();
				mHologram.Activate();
				
				// mAnimClips needs at least two entries; the clips are added only when both are
				// set.
				if(mAnimClips[0] != null && mAnimClips[1] != null)
				{
					mAnim.AddClip(mAnimClips[0],mAnimClips[0].name);
					mAnim.AddClip(mAnimClips[1],mAnimClips[1].name);
				}
				mAnim["Activate"].speed = mActivateAnimSpeed;
				mAnim.Play("Activate",PlayMode.StopAll);
				// "Loop" is queued to start only after "Activate" completes.
				mAnim.PlayQueued("Loop",QueueMode.CompleteOthers,PlayMode.StopAll).speed = mLoopAnimSpeed;
				
				SoundManager.Play(0);
				
				if(mEffect != null)
				{
					GameObject go = Instantiate(mEffect,Player.Position,Quaternion.identity) as GameObject;
					go.transform.parent = Player.Local.transform;
				}
			}
		}
	}
}
