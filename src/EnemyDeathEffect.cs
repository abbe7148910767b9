/*
 * A timed effect object that hides itself in Awake, shows itself on Activate for mLifeTime seconds
 * with optional particles, sound and screen shake, and hides again when the timer runs out. Every
 * entry point runs Awake first if Unity has not yet done so.
 */
using UnityEngine;

public class EnemyDeathEffect : MonoBehaviour
{
	private Transform mTrans;
	private GameObject mGO;
	public float mLifeTime = 1.5f;
	private float mTimer;
	public ParticleEmitter mEmitter;
	public float mScreenShake;
	public int mSFXIndex = -1;
	public bool mActivateOnEnable;
	public bool mIsQualityDisabled;
	private bool mInitiated;
	
	private bool mCalledAwake;
	
	// Use this for initialization
	void Awake () {
		mTrans = transform;
		mGO = gameObject;
		mTimer = 0;
		mGO.active = false;
		mCalledAwake = true;
	}
	
	private void OnEnable()
	{
		if (!mCalledAwake)
			Awake();
		
		// The first enable only marks the object initiated; later enables activate it when
		// mActivateOnEnable is set.
		if (mActivateOnEnable && mInitiated)
			Activate();
		else
			mInitiated = true;
	}
	
	public void Activate()
	{
		if (!mCalledAwake)
			Awake();
		
		mTimer = mLifeTime;
		mGO.active = true;
		
		if (mEmitter != null)
		{
			// On low quality a flagged effect still shows, sounds and shakes, but emits no
			// particles.
			if (GUIAccess.IsLowQuality && mIsQualityDisabled)
			{
				mEmitter.emit = false;
			}
			else
			{
				mEmitter.ClearParticles();
				
				mEmitter.emit = true;
			}
		}
		
		if (mSFXIndex != -1)
		{
			SoundManager.Play(mSFXIndex);
		}
		
		if (mScreenShake > 0)
			SmoothFollow2D.Shake(mScreenShake, true);
	}
	
	public void Activate(Vector3 pos)
	{
		if (!mCalledAwake)
			Awake();
		
		mTrans.position = pos;
		Activate();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!mCalledAwake)
			Awake();
		
		if (mTimer <= 0)
		{
			mGO.active = false;
			return;
		}
		// When deltaTime is zero, GlobalAccess.FixedDeltaTime is used so the effect still counts
		// down and hides.
		mTimer-= Time.deltaTime == 0 ? GlobalAccess.FixedDeltaTime : Time.deltaTime;
		
		if (mEmitter != null)
		if (mTimer < mEmitter.maxEnergy)
		{
			mEmitter.emit = false;
		}
		
		if (mTimer <= 0)
		{
			mGO.active = false;
		}
	}
}
