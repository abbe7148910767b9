/*
 * Runs a multi-phase boss fight, driven frame by frame from Update once Activate has been called.
 * Phases 0 and 1 alternate between a turret attack run by TurretManager and an enemy-spawner
 * attack, and each phase ends early when its weakpoint is destroyed. Once both weakpoints are
 * gone, a timed transition leads into alternating eye-laser and mouth-laser phases that move the
 * face between two waypoints. NextPhase advances mPhase and starts the new attack, DeactivatePhase
 * shuts every attack down, and PhaseUpdate dispatches the per-frame work. Destroying the mouth
 * weakpoint starts a timed chain of explosions, dialog and music cues that ends in Die.
 */
using UnityEngine;

public class Boss19 : MonoBehaviour
{
    #region ADJUSTABLE
    public BossCamera mBossCam;
    public TurretManager mTurretManager;
    public EnemyPool mEnemyPool;
	public ObjectWeakpoint mTurretWeakpoint;
	public ObjectWeakpoint mSpawnerWeakpoint;	
	public GameObject mInactiveSpawner;
	public WeaponTurret[] mEyeLasors;
	public WeaponTurret mMouthLasor;
    public ObjectWeakpoint mMouthWeakpoint;
    public Transform mFace;
    public Transform mTopWaypoint;
    public Transform mBotWaypoint;
    public Transform mCenterWaypoint;
    public Transform mJaw;
    private Vector3 mJawClosedPos;
    public Vector3 mJawOpenPos;
    public Transform mMouthCannon;
    private Vector3 mCannonInactivePos;
    public Vector3 mCannonActivePos;
    public Transform mMouthLower;
    private Vector3 mMouthLowerInactivePos;
    public Vector3 mMouthLowerActivePos;
	public Transform[] mSpawnerJaws;
    #endregion


    #region READ ONLY
    /// <summary>
    /// How far open the spawner jaws are, from 0 (closed) to 1 (open). Update moves it toward 1 in
    /// phase 1 and toward 0 in every other phase.
    /// </summary>
    private float mSpawnerJawTimer;
    private Quaternion[] mSpawnerClosedRots;
    private Quaternion[] mSpawnerOpenRots;
    
    /// <summary>
    /// 0 runs the turrets, 1 runs the automatic enemy pool, 2 is the timed transition, 3 fires the
    /// eye lasers and 4 fires the mouth laser.
    /// </summary>
    private int mPhase;
    private float mPhaseChangeTimer;
    private float mPhaseDelayTimer;
    private float mInPhaseTimer;
    private bool mCharging;
    private Vector3 mStartPos;
    /// <summary>
    /// Face height as a fraction between mBotWaypoint (0) and mTopWaypoint (1). It is recomputed
    /// from the face's current y whenever a phase starts moving the face, so the motion resumes
    /// without a jump.
    /// </summary>
    private float mFaceLerp;
    /// <summary>
    /// Set when the mouth laser fires; the next eye-phase charge then eases the jaw, cannon and
    /// lower mouth back to their closed poses.
    /// </summary>
    private bool mJawOpen;
    /// <summary>
    /// Set on entering the mouth phase and cleared on the first eye-charge frame, so the close
    /// sound plays once per cycle.
    /// </summary>
    private bool mJawActive;
    private bool mPlayedChargeSFX;
    private bool mPlayedMouthLaserSFX;
    private bool mPlayingMusic;
    #endregion
    #region ADJUSTABLE
    public float mPhaseOneInterval = 15;
    public float mPhaseOneChangeDelay = 2;
    public float mTurretInterval = 5;
    public float mPhaseTransitionTime = 2;
    public float mEyePhaseLength = 10;
    public float mEyePhaseChargeTime = 1.5f;
    public float mMouthPhaseLength = 5;
    public float mMouthChargeTime = 3;
    public float mEyePhaseSpeed = 2;
    public float mMouthPhaseSpeed = 1;
	public float mSpawnerJawSpeed = 2;
    #endregion

    private bool mSpawnerOpen;

    private bool mDead;
    private bool mActivated;
    #region ADJUSTABLE
    public EnemyRagdoller mFaceRagdoll;
    public ParticleSystem mChargeUpEffect;
    public GameObject mPhaseTwoStartupEffect;
    #endregion

    /// <summary>
    /// Time since dying began. Its value of 0 on the first dying frame is what runs the one-time
    /// shutdown block in Update.
    /// </summary>
    private float mExplosionSeriesTimer;

    #region ADJUSTABLE
    public float mExplosionSeriesDelay;
    public BossExplosion mBossExplosion;
    public BossExplosion mBossExplosionSeries;
    public BossExplosion mBossFinalExplosion;
    #endregion

    private bool mDying;
    /// <summary>
    /// -1 means the explosion series has not fired yet; from 0 upward it counts toward the final
    /// explosion.
    /// </summary>
    private float mReadyToDieTimer;

    #region ADJUSTABLE
    public float mReadyToDieDelay;
    #endregion

    private bool mHasFinalExploded;

    #region ADJUSTABLE
    public GameObject mBossFaceCollider;
    public ActivatedMover mExitDoor;
    public BossDialogResource mStartDialog;
    public BossDialogResource mEndDialog;
    #endregion

    private float mReadyToEndBossTimer;

    #region ADJUSTABLE
    public float mReadyToEndBossDelay;
    public GameObject mLaserChargeUpLight;
    public GameObject mLaserLight;
    #endregion

    #region SFX

    public int mOpenSpawnerSFX = -1;
    public int mCloseSpawnerSFX = -1;
    public int mOpenTurretSFX = -1;
    public int mCloseTurretSFX = -1;
    public int mOpenMouthSFX = -1;    
    public int mCloseMouthSFX = -1;        
    public int mPhase2ActivateSFX = -1;    
    public int mLaserChargeSFX = -1;
    public int mLaserFireSFX = -1;
    public int mBossDeathSFX = -1;
    #endregion

    private bool mConfrontDialogShown = false;
    public float mConfrontDialogDelay;
    private float mConfrontDialogTimer = 0;

    #region MUSIC
    public string mBossMusicName;
    public float mBossMusicVolume;
    #endregion



    void Start()
    {
        mSpawnerClosedRots = new Quaternion[mSpawnerJaws.Length];
        mSpawnerOpenRots = new Quaternion[mSpawnerJaws.Length];
    
        // Indices 0 and 1 are written directly, so at least two spawner jaws are required. Both
        // start from the same closed rotation and open 30 degrees in opposite directions about x,
        // to -120 and -60.
        mSpawnerClosedRots[0] = Quaternion.Euler(-90,-90,0);
        mSpawnerOpenRots[0] = Quaternion.Euler(-120, -90, 0);
        mSpawnerClosedRots[1] = Quaternion.Euler(-90, -90, 0);
        mSpawnerOpenRots[1] = Quaternion.Euler(-60, -90, 0);
        // The closed and inactive poses are read from the scene's starting layout, so the mouth
        // must be authored closed. The open and active poses come from the public fields.
        mJawClosedPos = mJaw.localPosition;
        mCannonInactivePos = mMouthCannon.localPosition;
        mMouthLowerInactivePos = mMouthLower.localPosition;
        mMouthLasor.SetShootState(false);
        DeactivatePhase();
        mDying = false;
        mReadyToDieTimer = -1;
        mReadyToEndBossTimer = 0;
        // Allocates the two sub-HP slots that Update fills with the turret and spawner weakpoint
        // ratios; every bar starts full.
        GUIAccess.BossSubHP = new float[2];
        GUIAccess.BossMainHP = 1;
        GUIAccess.BossSubHP[0] = 1;
        GUIAccess.BossSubHP[1] = 1;

        MusicManager.LoadMusic(mBossMusicName);
    }

    public void Activate()
    {
        // A defeated boss cannot be restarted.
        if (!mDead)
        {
            mActivated = true;
            Boss.BossInProgress = true;
        }
    }

    void Update()
    {
        if (!mActivated)
        {
            return;
        }

        // The start dialog appears mConfrontDialogDelay seconds after activation, and music
        // follows half a second later through Invoke. StartMusic's flag keeps it from playing
        // twice.
        if (!mConfrontDialogShown)
        {
            mConfrontDialogTimer += Time.deltaTime;
            if (!mConfrontDialogShown && mConfrontDialogTimer >= mConfrontDialogDelay)
            {
                mConfrontDialogShown = true;
                mStartDialog.Activate();
                Invoke("StartMusic", 0.5f);
            }
        }

        // After Die has run, Update only keeps clearing the global in-progress flag.
        if (mDead)
        {
            Boss.BossInProgress = false;
            return;
        }
        // mDying is set once. The phase logic below keeps running, but NextPhase and MouthPhase do
        // nothing from then on.
        if (mMouthWeakpoint.IsDestroyed && !mDying)
        {
            mDying = true;
            mBossExplosion.Activate();
        }
        // Each bar is the ratio of current HP to MaxHP; for example, 30 of 120 HP shows as 0.25.
        GUIAccess.BossMainHP = mMouthWeakpoint.mHP / mMouthWeakpoint.MaxHP;
        GUIAccess.BossSubHP[0] = mTurretWeakpoint.mHP / mTurretWeakpoint.MaxHP;
        GUIAccess.BossSubHP[1] = mSpawnerWeakpoint.mHP / mSpawnerWeakpoint.MaxHP;
        if (mPhase <= 1)
        {
            PhaseOneUpdate();
        }
        else
        {
            PhaseUpdate();
        }

		// The jaws close at mSpawnerJawSpeed full travels per second, so a speed of 2 takes half a
		// second. The mSpawnerOpen flag makes the open and close sounds play once per movement.
		// Quaternion.Lerp clamps t, so a timer that overshoots for one frame still gives a valid
		// pose before it is clamped.
		if (mPhase != 1 && mSpawnerJawTimer > 0) {
            if (mSpawnerOpen)
            {
                SoundManager.Play(mCloseSpawnerSFX);
                mSpawnerOpen = false;
            }
			mSpawnerJawTimer -= Time.deltaTime * mSpawnerJawSpeed;
            for (int i = 0; i < mSpawnerJaws.Length; ++i)
            {
                mSpawnerJaws[i].localRotation = Quaternion.Lerp(mSpawnerClosedRots[i], mSpawnerOpenRots[i], mSpawnerJawTimer);
            }
			if (mSpawnerJawTimer <= 0) {
				mSpawnerJawTimer = 0;
			}
		}
		if (mPhase == 1 && mSpawnerJawTimer < 1) {
            if (!mSpawnerOpen)
            {
                SoundManager.Play(mOpenSpawnerSFX);
                mSpawnerOpen = true;
            }
			mSpawnerJawTimer += Time.deltaTime * mSpawnerJawSpeed;
            for (int i = 0; i < mSpawnerJaws.Length; ++i)
            {
                mSpawnerJaws[i].localRotation = Quaternion.Lerp(mSpawnerClosedRots[i], mSpawnerOpenRots[i], mSpawnerJawTimer);
            }
			if (mSpawnerJawTimer >= 1) {
				mSpawnerJawTimer = 1;
			}
		}
        if (mDying)
        {
            // mExplosionSeriesTimer is 0 only on the first dying frame and grows right after, so
            // this shutdown runs once and both Invokes are scheduled once.
            if (mDying && mExplosionSeriesTimer <= 0)
            {                
                MusicManager.StopMusicAndUnload();
                mMouthLasor.gameObject.active = false;
                mMouthLasor.gameObject.SetActiveRecursively(false);
                mChargeUpEffect.gameObject.active = false;
                DeactivatePhase();
                Invoke("StartEndDialog", 2.3f);
                Invoke("PlayVictoryJingle", 1.0f);
            }
            { 
                mExplosionSeriesTimer += Time.deltaTime;
                if (mExplosionSeriesTimer > 0)
                {
                    // After mExplosionSeriesDelay seconds the explosion series fires and the face
                    // collider is removed. Moving mReadyToDieTimer from -1 to 0 both stops this
                    // from repeating and starts the next wait.
                    if (mExplosionSeriesTimer >= mExplosionSeriesDelay && mReadyToDieTimer < 0)
                    {
                        mBossExplosionSeries.Activate();
                        mReadyToDieTimer = 0;
                        mBossFaceCollider.active = false;
                    }
                    if (mReadyToDieTimer >= 0)
                    {
                        mReadyToDieTimer += Time.deltaTime;
                        // After mReadyToDieDelay more seconds, the final explosion and ragdoll
                        // fire once and the exit door is activated on every frame. After a further
                        // mReadyToEndBossDelay seconds, Die ends the fight.
                        if (mReadyToDieTimer >= mReadyToDieDelay)
                        {
                            if (!mHasFinalExploded)
                            {
                                mHasFinalExploded = true;
                                mBossFinalExplosion.Activate();
                                mFaceRagdoll.Force();
                            }
                            mExitDoor.Activate();
                            mReadyToEndBossTimer += Time.deltaTime;
                            if (mReadyToEndBossTimer >= mReadyToEndBossDelay)
                            {
                                Die();
                            }
                        }
                    }
                }
            }
        }        
    }

    /// <summary>
    /// Each turret or spawner phase lasts mPhaseOneInterval seconds, then all attacks stay off for
    /// mPhaseOneChangeDelay seconds before NextPhase switches. Because mPhase starts at 0 with
    /// nothing activated, the first real attack (the spawner) begins only after both waits, which
    /// is 17 seconds with the defaults.
    /// </summary>
    private void PhaseOneUpdate()
    {
        if (mPhaseChangeTimer < mPhaseOneInterval)
        {
            // Destroying the current phase's weakpoint jumps the timer to the interval, so the
            // phase ends on this frame.
            if ((mPhase == 0 && mTurretWeakpoint.IsDestroyed) ||
                (mPhase == 1 && mSpawnerWeakpoint.IsDestroyed))
            {
                mPhaseChangeTimer = mPhaseOneInterval;
            }
            mPhaseChangeTimer += Time.deltaTime;
            if (mPhaseChangeTimer >= mPhaseOneInterval)
            {                
                DeactivatePhase();
            }
            else
            {
                PhaseUpdate();
            }
        }
        else if (mPhaseDelayTimer < mPhaseOneChangeDelay)
        {
            mPhaseDelayTimer += Time.deltaTime;
            if (mPhaseDelayTimer >= mPhaseOneChangeDelay)
            {                
                NextPhase();
                // Both timers are reset so the next phase gets a full interval.
                mPhaseChangeTimer = 0;
                mPhaseDelayTimer = 0;
            }
        }
    }

    /// <summary>
    /// Turns off every attack, weakpoint, light and phase effect, and shows the inactive spawner.
    /// It runs at startup, between phases, when dying and in Die; only NextPhase turns weakpoints
    /// back on.
    /// </summary>
    private void DeactivatePhase()
    {
        // The close sound plays only if some turret is actually shooting.
        if (mTurretManager.IsActive())
        {
            SoundManager.Play(mCloseTurretSFX);
        }
        mTurretManager.Deactivate();
        mLaserLight.active = false;
        mLaserChargeUpLight.active = false;
        mInactiveSpawner.active = true;
        mEnemyPool.SetAutomatic(false);
        mChargeUpEffect.gameObject.active = false;
        for (int i = 0; i < mEyeLasors.Length; ++i)
        {
            mEyeLasors[i].SetShootState(false);            
        }
		mTurretWeakpoint.Deactivate();
		mSpawnerWeakpoint.Deactivate();
		mMouthWeakpoint.Deactivate();
        mPhaseTwoStartupEffect.active = false;
    }

    private void NextPhase()
    {
        // While dying, no new phase starts.
        if (!mDying)
        {
            // A destroyed weakpoint forces the value so that the toggle below skips its phase. A
            // destroyed turret sets 0 so the spawner follows, a destroyed spawner sets 1 so the
            // turrets follow, and both destroyed enters transition 2.
            if (mPhase <= 1)
            {
                if (mTurretWeakpoint.IsDestroyed && mSpawnerWeakpoint.IsDestroyed)
                {
                    mPhase = 2;
                }
                else if (mTurretWeakpoint.IsDestroyed)
                {
                    mPhase = 0;
                }
                else if (mSpawnerWeakpoint.IsDestroyed)
                {
                    mPhase = 1;
                }
            }
            // This is an else-if chain, so a branch that rewrites mPhase is not matched again by a
            // later branch in the same call.
            if (mPhase == 0)
            {				
                mPhase = 1;
                mEnemyPool.SetAutomatic(true);
				mSpawnerWeakpoint.Activate();
				mInactiveSpawner.active = false;
                Debug.Log(Time.frameCount + ": Switched to spawn phase");
            }
            else if (mPhase == 1)
            {				
                mPhase = 0;                
                mTurretManager.ActivateNext();
				mTurretWeakpoint.Activate();
                SoundManager.Play(mOpenTurretSFX);
                Debug.Log(Time.frameCount + ": Switched to turret phase");
            }
            else if (mPhase == 2)
            {                
                // This branch only starts the effect; PhaseTransition counts the time and moves
                // on.
                mPhaseTwoStartupEffect.active = true;
                SoundManager.Play(mPhase2ActivateSFX);
                Debug.Log("Phase shift effect set to: " + mPhaseTwoStartupEffect.active);
                Debug.Log(Time.frameCount + ": Switched to transition phase.");
            }
            else if (mPhase == 3)
            {
                mPhase = 4;
                mCharging = true;
                mJawActive = true;
                // The start position and height fraction let MouthPhase slide the face from where
                // it is. For example, with bottom y 0, top y 10 and face y 4, mFaceLerp is 0.4.
                mStartPos = mFace.position;
                mFaceLerp = ((mFace.position.y - mBotWaypoint.position.y) / (mTopWaypoint.position.y - mBotWaypoint.position.y));
                mMouthWeakpoint.Activate();
                SoundManager.Play(mOpenMouthSFX);
                Debug.Log(Time.frameCount + ": Switched to mouth lasor phase");
            }
            else if (mPhase == 4)
            {
                mPhase = 3;
                mCharging = true;
                mFaceLerp = ((mFace.position.y - mBotWaypoint.position.y) / (mTopWaypoint.position.y - mBotWaypoint.position.y));
                Debug.Log(Time.frameCount + ": Switched to eye lasor phase");
            }
            // Every new phase restarts its own timer. DeactivatePhase showed the inactive spawner,
            // and here it is hidden again.
            mInPhaseTimer = 0;
            if (mPhase != 1)
            {
                if (mInactiveSpawner.active)
                {
                    mInactiveSpawner.active = false;
                }
            }
        }
    }

    private void PhaseUpdate()
    {
        // Phases 0 and 1 need no per-frame work here; their attacks are driven by TurretManager
        // and EnemyPool.
        switch (mPhase)
        {
            case 0:
                TurretPhase();
                break;
            case 1:
                SpawnPhase();
                break;
            case 2:
                PhaseTransition();
                break;
            case 3:
                EyePhase();
                break;
            case 4:
                MouthPhase();
                break;
            default:
                break;
        }
    }

    private void TurretPhase()
    {

    }

    private void SpawnPhase()
    {

    }

    /// <summary>
    /// After mPhaseTransitionTime seconds, mPhase is set to 4 so that NextPhase's phase-4 branch
    /// enters the eye phase first.
    /// </summary>
    private void PhaseTransition()
    {
        mInPhaseTimer += Time.deltaTime;
        if (mInPhaseTimer >= mPhaseTransitionTime)
        {
            mPhase = 4;
            mPhaseTwoStartupEffect.active = false;
            Debug.Log("Phase shift effect set to: " + mPhaseTwoStartupEffect.active);
            NextPhase();
        }
    }

    /// <summary>
    /// Charges for mEyePhaseChargeTime seconds, closing the mouth if a mouth laser opened it. Then
    /// it fires the eye lasers while the face bounces between the waypoints for mEyePhaseLength
    /// seconds, and NextPhase moves on to the mouth phase.
    /// </summary>
    private void EyePhase()
    {
        if (mCharging)
        {
            mInPhaseTimer += Time.deltaTime;
            if (mJawOpen)
            {
                // Resetting the SFX flags lets the next mouth phase play its charge and fire
                // sounds again.
                if (mJawActive)
                {
                    SoundManager.Play(mCloseMouthSFX);
                    mJawActive = false;
                    mPlayedChargeSFX = false;
                    mPlayedMouthLaserSFX = false;
                }
                float lerp = mInPhaseTimer / mEyePhaseChargeTime;
                mJaw.localPosition = Vector3.Lerp(mJawOpenPos, mJawClosedPos, lerp);
                mMouthCannon.localPosition = Vector3.Lerp(mCannonActivePos, mCannonInactivePos, lerp);
                mMouthLower.localPosition = Vector3.Lerp(mMouthLowerActivePos, mMouthLowerInactivePos, lerp);
            }
            if (mInPhaseTimer >= mEyePhaseChargeTime)
            {
                mInPhaseTimer = 0;
                mCharging = false;
                mFaceLerp = ((mFace.position.y - mBotWaypoint.position.y) / (mTopWaypoint.position.y - mBotWaypoint.position.y));
                for (int i = 0; i < mEyeLasors.Length; ++i)
                {
                    mEyeLasors[i].SetShootState(true);
                }
            }
        }
        else
        {
            // The face ping-pongs by flipping the speed's sign at each end; at speed 2 it crosses
            // the full range in half a second.
            mFaceLerp += Time.deltaTime * mEyePhaseSpeed;
            if (mFaceLerp >= 1)
            {
                mFaceLerp = 1;
                mEyePhaseSpeed = -Mathf.Abs(mEyePhaseSpeed);
            }
            else if (mFaceLerp <= 0)
            {
                mFaceLerp = 0;
                mEyePhaseSpeed = Mathf.Abs(mEyePhaseSpeed);
            }
            mFace.position = Vector3.Lerp(mBotWaypoint.position, mTopWaypoint.position, mFaceLerp);
            mInPhaseTimer += Time.deltaTime;
            if (mInPhaseTimer >= mEyePhaseLength)
            {
                DeactivatePhase();
                NextPhase();
            }
        }
    }

    /// <summary>
    /// Slides the face to the center waypoint while opening the mouth over mMouthChargeTime
    /// seconds, then fires. The face then follows the player's height for mMouthPhaseLength seconds
    /// before returning to the eye phase.
    /// </summary>
    private void MouthPhase()
    {
        if (!mDying)
        {
            if (mCharging)
            {
                if (!mPlayedChargeSFX)
                {
                    SoundManager.Play(mLaserChargeSFX);
                    mPlayedChargeSFX = true;
                }
                mInPhaseTimer += Time.deltaTime;
                // Vector3.Lerp clamps t, so scaling and offsetting it staggers the parts. With a 3
                // s charge, the jaw moves during 0–1 s, the cannon during 0.33–1.33 s and the
                // lower mouth during 0.66–1.66 s, while the face takes the full 3 s.
                float lerp = mInPhaseTimer / mMouthChargeTime;
                mFace.position = Vector3.Lerp(mStartPos, mCenterWaypoint.position, lerp);
                mJaw.localPosition = Vector3.Lerp(mJawClosedPos, mJawOpenPos, lerp * 3);
                mMouthCannon.localPosition = Vector3.Lerp(mCannonInactivePos, mCannonActivePos, (lerp * 3) - 0.33f);
                mMouthLower.localPosition = Vector3.Lerp(mMouthLowerInactivePos, mMouthLowerActivePos, (lerp * 3) - 0.66f);
                mChargeUpEffect.gameObject.active = true;
                mLaserChargeUpLight.active = true;
                if (mInPhaseTimer >= mMouthChargeTime)
                {
                    mJawOpen = true;
                    mMouthLasor.Shoot(false);
                    mInPhaseTimer = 0;
                    mCharging = false;
                    // Recomputing the fraction from the center position lets tracking start from
                    // there.
                    mFaceLerp = ((mFace.position.y - mBotWaypoint.position.y) / (mTopWaypoint.position.y - mBotWaypoint.position.y));
                    mChargeUpEffect.gameObject.active = false;
                    mLaserChargeUpLight.active = false;
                    mLaserLight.active = true;
                    if (!mPlayedMouthLaserSFX)
                    {
                        SoundManager.Play(mLaserFireSFX);
                        mPlayedMouthLaserSFX = true;
                    }
                } // end if (mInPhaseTimer >= mMouthChargeTime)
            } // end if (mCharging)
            else
            {            

                // The face follows the player's height with a 0.25-unit dead zone, so it holds
                // still near level. It moves at mMouthPhaseSpeed full ranges per second and stays
                // between the waypoints.
                if (Player.Position.y - 0.25f > mFace.position.y)
                {
                    mFaceLerp = Mathf.Min(mFaceLerp + Time.deltaTime * mMouthPhaseSpeed, 1);
                }
                else if (Player.Position.y + 0.25f < mFace.position.y)
                {
                    mFaceLerp = Mathf.Max(mFaceLerp - Time.deltaTime * mMouthPhaseSpeed, 0);
                }
                mFace.position = Vector3.Lerp(mBotWaypoint.position, mTopWaypoint.position, mFaceLerp);
                mInPhaseTimer += Time.deltaTime;
                if (mInPhaseTimer >= mMouthPhaseLength)
                {
                    DeactivatePhase();
                    NextPhase();
                }
            }
        } // end if (!mDying)
    }

    private void Die()
    {                
        // Setting mDead makes Update stop after clearing Boss.BossInProgress, and makes Activate
        // ignore further calls.
        Debug.Log("Explode the boss");
        DeactivatePhase();
        mBossCam.Deactivate();
        mDead = true;
    }

    void StartMusic()
    {
        if (!mPlayingMusic)
        {
            MusicManager.PlayMusic();
            MusicManager.SetMusicVolume(mBossMusicVolume);
            mPlayingMusic = true;
        }
    }

    /// <summary>
    /// This and PlayVictoryJingle are invoked by name from the dying block, so renaming them breaks
    /// those calls silently.
    /// </summary>
    private void StartEndDialog()
    {
        mEndDialog.Activate();
    }

    private void PlayVictoryJingle()
    {
        SoundManager.Play(mBossDeathSFX);
    }
}
