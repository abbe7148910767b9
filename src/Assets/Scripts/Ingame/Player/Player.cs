/*
 * Runs the single local player character: its movement, jumping, wall hanging, dashing, shooting,
 * damage, death, respawn and level-win handling. Awake registers the instance in static fields, so
 * static helpers such as Lock, Damage, ApplyEquipment and Jetpack all act on that one player. Each
 * physics step, FixedUpdate first replays a deferred Lock and applies a pending respawn. Unless
 * the player is locked, it then turns the collisions gathered by OnCollisionStay into ground and
 * wall state, moves the player horizontally by hand with sweep tests, and reads input for Move,
 * Jump and Shoot. Equipment and utilities change the stats and an energy pool that Update refills
 * over time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
    #region Bakeable constants
    public float mSpeed = 3f;
    public float mJumpStrength = 0.5f;
    public float mIncreaseJumpStrength = 0.1f;
    public float mAirControl = 0.3f;
    public float mJumpEnemy = 40f;
    /// <summary>
    /// Direction used for the next wall jump. Set to a diagonal pointing away from the wall while
    /// the player hangs, and reset to straight up once mOnWallTimer runs out or after a jump.
    /// </summary>
    private Vector3 mJumpVector = Vector3.up;
    public float mWallJumpTime = 0.3f;
    /// <summary>
    /// Sideways offset of the graphics while hanging, toward the wall side chosen by mIsLeft.
    /// </summary>
    private float mWallHangXOffset = 0.2f;
    public int mMaxJumps = 2;
    public PlayerSFX mSFX;
    public Transform mGFX;
    private Weapon mWeaponPrefab;
    public Transform mNuzzle;
    private Weapon mWeapon;
    public RagdollStarter mRagdoll;
    public float mExpGain = 1f;
    public float mArmorEnergy = 1f;
    public float mEnergyRegen = 0.1f;
    public float mEnergyRechargeDelay = 0.2f;
    public float mXDecay = 5f;
    public float mCausualBossDmgMultiplier = 0.5f;
    #endregion
    #region Values
    /// <summary>
    /// Grounded grace timer in seconds. It is set to 0.2 on contact and counts down each physics
    /// step, so OnGround stays true for about 10 steps at a 0.02 step after the last contact.
    /// </summary>
    private float mIsOnGround;
    private List<Collision> mCollisions = new List<Collision>();
    public static Transform mLocalTransform;
    /// <summary>
    /// Twin of mIsOnGround that is not zeroed by Jump. HandleCollision uses it to detect the moment
    /// of landing.
    /// </summary>
    private float mIsOnGroundAbs;
    public float mWallSlideDelay = 0.5f;
    public float mWallSlideDivider = 1.5f;
    /// <summary>
    /// Negative while the player hangs on a wall. It counts up from -mWallSlideDelay, and sliding
    /// starts once it passes zero.
    /// </summary>
    private float mSlideTimer;
    /// <summary>
    /// Remaining window in seconds during which holding jump adds extra upward velocity.
    /// </summary>
    private float mIncreaseJump;
    /// <summary>
    /// Static, so the Shooting property can read it without an instance. Set to 1 on each shot and
    /// counted down in FixedUpdate.
    /// </summary>
    private static float mShootingTimer;
    private bool mMoving;
    private bool mDashLeft = true;
    private RaycastHit[] mColHits;
    /// <summary>
    /// Cooldown after any jump that blocks an air jump from firing in the same moment.
    /// </summary>
    private float mAirJumpTimer;
    /// <summary>
    /// Damage of the hit being processed. It is static so that shield utilities can read it through
    /// ShieldDamgeCheck and lower it through ShieldBlock before Damage subtracts it.
    /// </summary>
    private static float mDamageTaken;
    #endregion
    #region States
    public static bool Locked
    {
        get;
        private set;
    }
    private Quaternion LeftRot = Quaternion.LookRotation(Vector3.back);
    private Quaternion RightRot = Quaternion.LookRotation(Vector3.forward);
    private Quaternion GFXNormalRot = Quaternion.Euler(0, 90, 0);
    private Quaternion GFXWallRot = Quaternion.Euler(0, 270, 0);
    private bool mIsLeft = true;
    public static bool Dead = false;
    #endregion
    #region "Win" variables
    public bool mWinGUI = false;
    public static float mWinTimer = 0;
    #endregion	
    #region "Experiment"
    public static int mDeaths = 0;
    private string mWinTime;
    private Texture2D mGUITexture;
    #endregion
    #region "Code" values
    private bool mOnWall;
    private bool mPrevOnWall;
    private float mOnWallTimer;
    private bool mDead;
    public static Player Local;
    private Vector3 mPrevPos;
    private static float mHP;
    public Blinking mFlasher;
    public static int mMaxHP;
    public bool mLimitSubJumps = false;
    #endregion
    int mJumps;
    /// <summary>
    /// Returns a point 10 units below the origin while no player exists. The setter needs a
    /// registered player.
    /// </summary>
    public static Vector3 Position
    {
        get
        {
            if (mLocalTransform == null)
            {
                return Vector3.down * 10f;
            }
            return mLocalTransform.position;
        }
        set
        {
            mLocalTransform.position = value;
        }
    }
    public static Vector3 StartPosition
    {
        get;
        set;
    }
    private bool mInvulnerable;
    private float mEnergy;
    private float mStartEnergy;
    private float mStartRegen;
    /// <summary>
    /// Horizontal direction of the last Move this step: -1, 1, or 0 when there was no input.
    /// </summary>
    public static int mLastMove;
    private bool mShoot;
    /// <summary>
    /// Horizontal speed gathered during one step from Move, boosts and wall-jump momentum. XUpdate
    /// multiplies it by the fixed step, applies it, and clears it.
    /// </summary>
    private float mXPower;
    public float mShootDelay = 0.1f;
    /// <summary>
    /// Horizontal impulse from Boost or Dash that decays toward zero in XUpdate.
    /// </summary>
    private float mBoost;
    private static bool mUnlockNext;
    /// <summary>
    /// Horizontal momentum from a wall jump that decays toward zero in XUpdate.
    /// </summary>
    private float mXJump;
    private float mBThing;
    public static bool OnWall
    {
        get
        {
            return Local.mOnWall;
        }
    }
    private int mDefColMask = 1;
    public static bool OnGround
    {
        get
        {
            return Local.mIsOnGround > 0f;
        }
    }
    public static bool Moving
    {
        get
        {
            return Local.mMoving;
        }
    }
    public static bool Shooting
    {
        get
        {
            return mShootingTimer > 0f;
        }
    }
    public static bool Jumped
    {
        get;
        set;
    }
    public static bool AirJumped
    {
        get;
        set;
    }
    public float mAirJumpDelay = 0.1f;
    public Rigidbody mBody
    {
        get;
        set;
    }
    bool mInCrack = false;
    public float mJetpackStartDelay = 0.05f;
    private float mJetpackStartTimer = 0f;
    private bool mJetpackPlaySound = true;
    public static bool IsOnGround
    {
        get
        {
            return Local.mIsOnGround > 0f;
        }
    }
    public static float HPRatio
    {
        get
        {
            // Float divided by int, so the result is a fractional ratio. For example, 30 HP of 40
            // gives 0.75.
            return mHP / mMaxHP;
        }
    }
    public static float EnergyRatio
    {
        get
        {
            return Local != null ? Local.mEnergy / Local.mArmorEnergy : 0f;
        }
    }
    public static Vector3 LastGround
    {
        get;
        private set;
    }
    public Quaternion mRot
    {
        get;
        private set;
    }
    /// <summary>
    /// Base stats captured in Awake. ResetEquipment restores them, and ApplyEquipment scales its
    /// bonuses by them.
    /// </summary>
    private float mBSpeed;
    private float mBJump;
    private float mBIncJump;
    private float mBAirControl;
    private int mBHP;
    /// <summary>
    /// Effects found by GatherEffects under the animation root. This stays null until GatherEffects
    /// runs, and Effect does nothing until then.
    /// </summary>
    private static PlayerEffect[] mFXs;
    private static UtilityEquip[] mUtility;
    public bool mTest;
    public static bool IsTest = false;
    /// <summary>
    /// Registers this instance as the static Local player and records the inspector values as the
    /// base stats before any equipment changes them.
    /// </summary>
    private void Awake()
    {
        Local = this;
        mLocalTransform = transform;
        Dead = false;
        mBody = rigidbody;
        // Max HP comes from the Progression system rather than from the inspector.
        mMaxHP = Progression.HP;
        mBSpeed = mSpeed;
        mBJump = mJumpStrength;
        mBIncJump = mIncreaseJumpStrength;
        mBAirControl = mAirControl;
        mBHP = mMaxHP;
        mStartEnergy = mArmorEnergy;
        mStartRegen = mEnergyRegen;
        mUtility = new UtilityEquip[0];
    }
    /// <summary>
    /// In test mode the player is equipped here and placed near the origin. Otherwise the player is
    /// parked high above the level until an unlock moves it to StartPosition.
    /// </summary>
    void Start()
    {
        if (mTest)
        {
            EquipPlayer.Equip();
            GlobalAccess.LowestY = -10f;
            Dead = false;
            IsTest = mTest;
        }
        if (mTest)
        {
            mLocalTransform.position = Vector3.left * 13f + Vector3.up * 1f;
        }
        else
        {
            mLocalTransform.position = Vector3.up * 200;
        }
        mGUITexture = new Texture2D(1, 1);
        mGUITexture.SetPixel(0, 0, Color.cyan);
    }
    /// <summary>
    /// Locking hides the player by deactivating its GameObject. Unlocking restores full HP and
    /// energy, clears motion, and sets mUnlockNext so that the next FixedUpdate moves the player to
    /// StartPosition.
    /// </summary>
    public static void Lock(bool locked)
    {
        // Collisions are ignored for the next two Update frames, so contacts left over from before
        // the lock or respawn do not count as ground.
        mDisregardCollisions = 2;
        if (Local == null)
        {
            mSavedLock = true;
            mSavedLockState = locked;
            return;
        }
        if (locked)
        {
            Locked = true;
            Local.gameObject.active = false;
            Local.mCollisions.Clear();
        }
        else
        {
            Locked = false;
			Local.mDead = false;
			
			// The respawn sound plays only when the player had died, because HP is refilled on the
			// next line.
			if (mHP <= 0) {
				Local.mSFX.Play(PSFX.Respawn);	
			}
            mHP = mMaxHP;
            Local.mEnergy = Local.mArmorEnergy;
            Dead = false;
            mUnlockNext = true;

            Local.gameObject.active = true;
            Local.mBoost = 0f;
            Local.mBody.velocity = Vector3.zero;
            Local.mXPower = 0f;
            Local.mXJump = 0f;
            Local.mDashDistance = 0f;

            SmoothFollow2D.Target = Local.transform;
            SmoothFollow2D.SnapToTarget();

            Local.mCollisions.Clear();

            if (Local.mRagdoll != null)
            {
                Local.mRagdoll.Deactivate();
            }
            Local.mCollisions.Clear();

            // After a level transition the force field is dropped here. The pending unlock in
            // FixedUpdate then skips raising it.
            if (Transitioned)
            {
                Local.ForceField(false);
            }
        }
    }
    /// <summary>
    /// Counted down once per Update frame. HandleCollision discards all contacts while it is above
    /// zero.
    /// </summary>
    private static int mDisregardCollisions = 2;
    private static bool mSavedLock;
    private static bool mSavedLockState;
    private float mDashDistance;
    private float mDashSpeed;
    public static bool ForceFieldUp { get; private set; }
    /// <summary>
    /// Order matters here. HandleCollision must run before XUpdate and Jump read OnGround, and
    /// XUpdate consumes mXPower before ControlUpdate adds new input. Because of this, a Move made
    /// in this step is applied in the next step's XUpdate.
    /// </summary>
    void FixedUpdate()
    {
        if (mSavedLock)
        {
            Local = this;
            Lock(mSavedLockState);
            mSavedLock = false;
        }
        // Deferred part of unlocking. Positioning happens here, in the physics step after the
        // object was reactivated.
        if (mUnlockNext)
        {
            if (mTest)
            {
                StartPosition = Vector3.up * 2f;
            }
            mLocalTransform.position = StartPosition;
            mRot = RightRot;
            mIsLeft = false;
            if (!Transitioned)
            {
                ForceField(true);
            }
            InterestSystem.Force();
            SmoothFollow2D.SnapToTarget();
            mUnlockNext = false;
            Ghost.FirstUnlock();

            Transitioned = false;
        }
        if (Locked)
        {
            return;
        }
        HandleCollision();
        mBody.WakeUp();
        mPrevPos = mLocalTransform.position;
        // Touching ground restores all jumps and records the last grounded position.
        if (mIsOnGround > 0f)
        {
            mJumps = 0;
            LastGround = mLocalTransform.position;
        }
        mLastMove = 0;
        XUpdate();
        ControlUpdate();
        ShootUpdate();
        // Passing the level's win X triggers Win, except on boss and pre-boss stages.
        if (mLocalTransform.position.x > GlobalAccess.WinX && !StateManager.IsBoss && !StateManager.IsPreBossStage)
        {
            Win();
        }
        // When the wall grace time expires, the next jump can no longer use the away-from-wall
        // vector.
        if (mOnWallTimer > 0f)
        {
            mOnWallTimer -= Time.fixedDeltaTime;
            if (mOnWallTimer <= 0f)
            {
                mJumpVector = Vector3.up;
            }
        }
        // Wall hang and slide. While mSlideTimer is negative and the player is not rising, Y is
        // frozen so the player hangs. While rising, the player is pulled down at 50 units per
        // second squared. Once the timer passes zero, velocity is divided by mWallSlideDivider
        // every step. With a delay of 0.5 and a 0.02 step, the hang lasts 25 steps, and a divider
        // of 1.5 cuts speed to two thirds per step.
        if (mOnWall)
        {
            mSlideTimer += Time.fixedDeltaTime;
            if (mSlideTimer > 0)
            {
                mBody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
                mBody.velocity /= mWallSlideDivider;
                Effect(PlayerFXType.WallSlide);
            }
            else if (mBody.velocity.y <= 0)
            {
                mBody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
            }
            else
            {
                mBody.velocity += Vector3.down * Time.fixedDeltaTime * 50f;
            }
        }
        else
        {
            // Leaving the wall re-arms the hang delay and releases the Y freeze.
            mSlideTimer = - mWallSlideDelay;
            mBody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
        }
        if (mIsOnGround > 0f)
        {
            mIsOnGround -= Time.fixedDeltaTime;
        }
        if (mIsOnGroundAbs > 0f)
        {
            mIsOnGroundAbs -= Time.fixedDeltaTime;
        }
        if (mIncreaseJump > 0f)
        {
            mIncreaseJump -= Time.fixedDeltaTime;
        }
        if (mAirJumpTimer > 0f)
        {
            mAirJumpTimer -= Time.fixedDeltaTime;
        }
        // Keeps the player on the z = 0 plane of the 2D level.
        mLocalTransform.position = new Vector3(mLocalTransform.position.x, mLocalTransform.position.y, 0);
        if (mOnWall)
        {
            // While hanging, the player faces away from the wall and the graphics shift toward it.
            mRot = mIsLeft ? RightRot : LeftRot;
            if (mGFX.localPosition.x != (mIsLeft ? mWallHangXOffset : -mWallHangXOffset))
            {
                mGFX.localPosition = new Vector3(mIsLeft ? mWallHangXOffset : -mWallHangXOffset, -1, 0);
            }
            if (mGFX.localRotation != GFXWallRot)
            {
                mGFX.localRotation = GFXWallRot;
            }
        }
        else
        {
            if (mGFX.localPosition.x != 0)
            {
                mGFX.localPosition = Vector3.down;
            }
            if (mGFX.localRotation != GFXNormalRot)
            {
                mGFX.localRotation = GFXNormalRot;
            }
        }
        // The rotation is applied first, then mRot is reset to the plain facing, so a wall-facing
        // rotation lasts only one step unless the player is still on the wall.
        mLocalTransform.rotation = mRot;
        mRot = mIsLeft ? LeftRot : RightRot;
        // Falling below the level's lowest Y kills the player.
        if (mLocalTransform.position.y < GlobalAccess.LowestY)
        {
            Die(Vector3.back);
        }
        if (mShootingTimer > 0f)
        {
            mShootingTimer -= Time.fixedDeltaTime;
        }
        // The lethal contact timer builds up only across consecutive steps with contact. Any step
        // without contact resets it, and the flag is cleared so the collision callbacks have to
        // set it again.
        if (!touchLethal) {
            LethalColliderTimer = 0;
        }
        touchLethal = false;
    }
    void Update()
    {
        // Level clear time, counted in frame time.
        mWinTimer += Time.deltaTime;
        // Kill key that calls Die with a point near the player as the contact.
        if (Input.GetKeyDown(KeyCode.ScrollLock))
        {
            Die(mLocalTransform.position + Vector3.up * (float)UnityEngine.Random.Range(-1, 1) + Vector3.right * (float)UnityEngine.Random.Range(-1, 1));
        }
        UtilityUpdate();

        if (mDisregardCollisions > 0)
        {
            mDisregardCollisions--;
        }
    }
    /// <summary>
    /// A dash fires when a direction is freshly pressed while the last direction held was the same
    /// one and mDashTimer is still running. Holding a key refreshes the timer to 0.2 every step, so
    /// a second tap must come within 0.2 seconds of releasing.
    /// </summary>
    void ControlUpdate()
    {
        if (EInput.Left == KeyState.Down)
        {
            Move(-1f);
            if (mPrevLeftState != KeyState.Down && mDashLeft && mDashTimer > 0f)
            {
                Utility(UtilityType.Dash);
            }
            mDashLeft = true;
            mDashTimer = 0.2f;
        }
        if (EInput.Right == KeyState.Down)
        {
            Move(1f);
            if (mPrevRightState != KeyState.Down && !mDashLeft && mDashTimer > 0f)
            {
                Utility(UtilityType.Dash);
            }
            mDashLeft = false;
            mDashTimer = 0.2f;
        }
        if (mDashTimer > 0f)
        {
            mDashTimer -= Time.fixedDeltaTime;
        }
        if (EInput.Jump == KeyState.Down)
        {
            // Only a fresh press counts as a new jump. A held key can only extend the jump or
            // drive the jetpack.
            Jump(mPrevJumpState != KeyState.Down);
        }
        if (EInput.Shoot == KeyState.Down)
        {
            Shoot();
        }
        mPrevJumpState = EInput.Jump;
        mPrevLeftState = EInput.Left;
        mPrevRightState = EInput.Right;
    }
    /// <summary>
    /// Runs once per level, guarded by mWinGUI. It sets Locked directly instead of calling Lock, so
    /// the player stays active and visible during the win transition. It also fills GUIAccess with
    /// the results for the end screen.
    /// </summary>
    public void Win()
    {
        if (mWinGUI)
        {
            return;
        }
        GhostRecorder.End();
        mWinGUI = true;
        // With Locked set, FixedUpdate stops running movement for the rest of the level.
        Locked = true;
        LootResult loot = LootList.ReportWin();
        AchievementSystem.EndLevel(mDeaths, HPRatio, loot);
        GlobalAccess.SetNewLevel(true);
        GUIAccess.ClearTime = mWinTimer;
        GUIAccess.Deaths = mDeaths;
        GUIAccess.Lives = LivesController.LivesLeft();
        GUIAccess.LevelName = (StateManager.IsBoss || StateManager.IsPreBossStage || GUIAccess.WasBoss) ? GlobalAccess.BossName : GlobalAccess.LevelName;
        GUIAccess.LevelLength = GlobalAccess.LevelLength;
        GUIAccess.LevelDifficulty = GlobalAccess.LevelDifficulty;
        GUIAccess.EndLoot = loot;
        GUIAccess.EndExp = new ExperienceResult();
        GUIAccess.EnemiesKilled = 0;
        GUIAccess.Accuracy = 0f;
        GamePlayAnalytics.StageComplete(mWinTimer, mDeaths, loot.CollectedRatio, loot.Collected, loot.Total);
        FunnelFlagAnalytics.ReportCompleteStage();
        if (EnemyTracker.KilledNone())
        {
            AchievementSystem.ReportTrigger(Achievements.Pacifist);
        }
        if (EnemyTracker.KilledAll())
        {
            AchievementSystem.ReportTrigger(Achievements.LeaveNoWitnesses);
        }
        BoostManager.Reduce();
        // Makes later Damage calls return early.
        mInvulnerable = true;
        PortalEffect.Activate();
        WinTransition.Activate();
    }
    /// <summary>
    /// Only sets a request and drops the force field. ShootUpdate turns the request into a delayed
    /// shot in the next physics step.
    /// </summary>
    public void Shoot()
    {
        mShoot = true;
        ForceField(false);
    }
    void ShootUpdate()
    {
        if (mShoot)
        {
            // Shooting reports true for one second after the last trigger press.
            mShootingTimer = 1f;
            if (mWeapon != null)
            {
                Invoke("InvokeShoot", mShootDelay);
            }
            mShoot = false;
        }
    }
    /// <summary>
    /// Runs mShootDelay seconds after the press. The weapon fires, then any drone utilities are
    /// activated, which may spend energy.
    /// </summary>
    void InvokeShoot()
    {
        mWeapon.Shoot();
        Utility(UtilityType.Drone);
    }
    public static void InitiateRagdoll()
    {
        if (Local.mRagdoll != null)
        {
            Local.mRagdoll.Initiate();
        }
    }
    /// <summary>
    /// Builds the player's own copy of the weapon prefab. It points the muzzle along local +90
    /// degrees Y, and passes the player's collider as the shooter. The weapon is parented under
    /// GenerationTable.Root, not under the player. Damage scaling is then recalculated from the
    /// weapon's penetration tier.
    /// </summary>
    public void SetWeapon(Weapon weapon)
    {
        if (weapon == null)
        {
            Debug.Log(Time.frameCount + ": No weapon in Wardrobe.");
            return;
        }
        mWeaponPrefab = weapon;
        mWeapon = UnityEngine.Object.Instantiate(mWeaponPrefab) as Weapon;
        mNuzzle.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
        mWeapon.mNuzzle = mNuzzle;
        mWeapon.mShooter = collider;
        mShootingTimer = 0f;
        mWeapon.Initiate(null, null);
        mWeapon.transform.parent = GenerationTable.Root;
        Scaling.CalculateDamageCoefficient(mWeapon.mPenetrationTier);
    }
    /// <summary>
    /// Puts every stat back to the Awake base values and destroys all utility objects. Experience
    /// gain is set to 0, and energy to empty until ApplyEquipment refills it.
    /// </summary>
    public static void ResetEquipment()
    {
        Local.mSpeed = Local.mBSpeed;
        Local.mJumpStrength = Local.mBJump;
        Local.mIncreaseJumpStrength = Local.mBIncJump;
        Local.mAirControl = Local.mBAirControl;
        mMaxHP = Local.mBHP;
        Local.mMaxJumps = 2;
        Local.mInvulnerable = false;
        Local.mExpGain = 0f;
        Local.mArmorEnergy = Local.mStartEnergy;
        Local.mEnergy = 0f;
        Local.mEnergyRegen = Local.mStartRegen;

        if (mUtility != null && mUtility.Length > 0)
        {
            for (int i = 0; i < mUtility.Length; i++)
            {
                UnityEngine.Object.Destroy(mUtility[i].gameObject);
            }
        }
        mUtility = new UtilityEquip[0];

        PlayerGFX.Clear();
    }
    /// <summary>
    /// Bonuses add a fraction of the base stat, so several items stack additively instead of
    /// compounding. With base speed 3 and two items of 0.2, speed becomes 3 + 0.6 + 0.6 = 4.2. HP
    /// bonuses round up: a base of 100 with 0.15 adds 15.
    /// </summary>
    public static void ApplyEquipment(Equipment equip)
    {
        Local.mSpeed += Local.mBSpeed * equip.mSpeed;
        Local.mJumpStrength += Local.mBJump * equip.mJump;
        Local.mIncreaseJumpStrength += Local.mBIncJump * equip.mIncreaseJumpStrength;
        Local.mAirControl += Local.mBAirControl * equip.mAirControl;
        mMaxHP += Mathf.CeilToInt(Local.mBHP * equip.mHP);
        // Each applied item refills HP and energy to the new maximums.
        mHP = mMaxHP;
        Local.mMaxJumps += equip.mAirJumps;
        if (equip.mInvulnerabilityKinda)
        {
            Local.mInvulnerable = true;
        }
        Local.mExpGain += equip.mExpGain;
        Local.mArmorEnergy += equip.mArmorEnergy;
        Local.mEnergy = Local.mArmorEnergy;
        Local.mEnergyRegen += equip.mEnergyRegen;
        AnimationHandler.Initiate();
    }
    /// <summary>
    /// Grows the utility array by one and copies the old entries. The utility is attached to the
    /// player at its local origin, so it follows the player.
    /// </summary>
    public static void ApplyUtility(UtilityEquip utility)
    {
        UtilityEquip[] temp = new UtilityEquip[mUtility.Length + 1];
        for (int i = 0; i < mUtility.Length; i++)
        {
            temp[i] = mUtility[i];
        }
        temp[mUtility.Length] = utility;
        
        utility.transform.parent = mLocalTransform;
        utility.transform.localPosition = Vector3.zero;

        mUtility = temp;
    }
    /// <summary>
    /// Collects the PlayerEffect components under the current animation root and skips any whose
    /// name contains "deleted". The first pass counts the kept ones so the array can be sized
    /// exactly. The second pass fills it. With no animation root the list is empty.
    /// </summary>
    public static void GatherEffects()
    {
        if (AnimationHandler.Trans == null)
        {
            mFXs = new PlayerEffect[0];
            return;
        }
        PlayerEffect[] effects = AnimationHandler.Trans.GetComponentsInChildren<PlayerEffect>();
        bool[] deleted = new bool[effects.Length];
        int count = 0;
        for (int k = 0; k < effects.Length; k++)
        {
            deleted[k] = effects[k].name.Contains("deleted");
            if (!deleted[k])
            {
                count++;
            }
        }
        mFXs = new PlayerEffect[count];
        int j = 0;
        for (int i = 0; i < effects.Length; i++)
        {
            if (deleted[i])
            {
                continue;
            }
            mFXs[j] = effects[i];
            j++;
        }
    }
    /// <summary>
    /// Set by code outside this class. While true, the next unlock skips raising the force field,
    /// and Lock drops it.
    /// </summary>
    public static bool Transitioned
    {
        get;
        set;
    }
    #region Move and stuff
    /// <summary>
    /// Any movement drops the force field. The added speed is scaled by air control while airborne.
    /// With speed 3 and air control 0.3, each step adds 3 on the ground but only 0.9 in the air,
    /// and XUpdate later multiplies that by the fixed step, giving 0.06 or 0.018 units.
    /// </summary>
    public void Move(float move)
    {
        ForceField(false);
        mLastMove = move < 0 ? -1 : 1;
        mIsLeft = move < 0;
        mRot = mIsLeft ? LeftRot : RightRot;
        mXPower += move * mSpeed * (mIsOnGround <= 0 ? mAirControl : 1);
    }
    /// <summary>
    /// The Y part is applied as a physics force. The X part goes into mBoost for XUpdate. A
    /// non-additive boost first zeroes velocity and replaces any running boost. Afterwards at least
    /// one jump counts as used, so the ground jump is gone.
    /// </summary>
    public void Boost(Vector3 force, bool sound, bool additive)
    {
        if (!additive)
        {
            rigidbody.velocity = Vector3.zero;
        }
        rigidbody.AddForce(Vector3.up * force.y);
        if (!additive)
        {
            mBoost = force.x;
        }
        else
        {
            mBoost += force.x;
        }
        if (mJumps < 1)
        {
            mJumps = 1;
        }
        if (sound)
        {
            mSFX.Play(PSFX.Boost);
        }
    }
    /// <summary>
    /// Builds this step's horizontal displacement from input, boost, wall-jump momentum and dash.
    /// It sweeps the rigidbody along it, and moves the transform directly only if nothing blocking
    /// is in the way.
    /// </summary>
    void XUpdate()
    {
        if (mBoost != 0)
        {
            InterestSystem.Force();
            // Both terms below pull mBoost toward zero, three times faster on the ground. Input
            // against the boost removes an extra mSpeed per second. For example, mBoost 10 with
            // mXDecay 5 on the ground loses 0.3 per 0.02 step without opposing input.
            bool boostLeft = mBoost > 0;
            if ((mXPower > 0 && mBoost < 0) || (mXPower < 0 && mBoost > 0))
            {
                mBoost += (boostLeft ? -mSpeed : mSpeed) * (mIsOnGround > 0 ? 3 : 1) * Time.fixedDeltaTime;
            }
            mBoost += (boostLeft ? -mXDecay : mXDecay) * (mIsOnGround > 0 ? 3 : 1) * Time.fixedDeltaTime;
            // Once the decay crosses zero, the boost is clamped to 0 instead of reversing.
            if ((boostLeft && mBoost <= 0) || (!boostLeft && mBoost >= 0))
            {
                mBoost = 0;
            }
            mXPower += mBoost;
        }
        if (mXJump != 0)
        {
            bool xJumpLeft = mXJump > 0;
            // Input against wall-jump momentum makes it decay faster and replaces the input
            // entirely, so the player cannot instantly reverse out of a wall jump.
            if ((mXPower > 0 && mXJump < 0) || (mXPower < 0 && mXJump > 0))
            {
                mXJump += (xJumpLeft ? -mXDecay : mXDecay) * Time.fixedDeltaTime;
                mXJump += (xJumpLeft ? -mSpeed : mSpeed) * Time.fixedDeltaTime;
                mXPower = mXJump;
            }
            else
            {
                mXJump += (xJumpLeft ? -mXDecay : mXDecay) * Time.fixedDeltaTime;
                mXPower += mXJump;	
            }
            if ((xJumpLeft && mXJump <= 0) || (!xJumpLeft && mXJump >= 0))
            {
                mXJump = 0;
            }
        }
        float xPower = mXPower * Time.fixedDeltaTime;
        // A dash covers mDashDistance at mDashSpeed per second. The last step moves only the
        // remainder. If distance and speed have opposite signs, the dash is cancelled.
        if (mDashDistance != 0) {
            float dashVel = mDashSpeed * Time.fixedDeltaTime;
            if (mDashDistance > 0 && mDashSpeed < 0 || mDashDistance < 0 && mDashSpeed > 0) {
                Debug.Log(Time.frameCount + ": Invalid dash-values. Aborting dash.");
                mDashDistance = 0f;
                mDashSpeed = 0f;
                dashVel = 0f;
            } else if(Mathf.Abs(dashVel) > Mathf.Abs(mDashDistance)) {
                dashVel = mDashDistance;
                mDashDistance = 0f;
            } else {
                mDashDistance -= dashVel;
            }
            
            xPower += dashVel;
            Local.Effect(PlayerFXType.Dash);
        }

        // While grounded, the sweep starts 0.1 units higher so the floor under the player does not
        // register as a blocking hit.
        if (OnGround)
        {
            mLocalTransform.position += Vector3.up * 0.1f;
        }
        // The sweep reaches 25 percent past this step's movement to catch obstacles slightly
        // early.
        mColHits = mBody.SweepTestAll(xPower > 0 ? Vector3.right : Vector3.left, Mathf.Abs(xPower) * 1.25f);
        if (OnGround)
        {
            mLocalTransform.position -= Vector3.up * 0.1f;
        }
        bool canMove = true;
        int layer = 0;
        // The first active hit on the default, enemy or bullet-phase layer blocks movement. Hits
        // on other layers are passed through.
        for (int i = 0; i < mColHits.Length; i++)
        {
            if (!mColHits[i].collider.gameObject.active)
            {
                continue;
            }
            layer = mColHits[i].collider.gameObject.layer;
            if (layer == GlobalAccess.DefaultLayer)
            {
                canMove = false;
                if (!OnGround)
                {
                    // A second ray, 0.35 units up, tells a wall from a low edge. If the ray hits,
                    // the player grabs the wall and the wall jump points up and away from it. If
                    // it misses, the obstacle is treated as ground, which resets jumps and grounds
                    // the player.
                    if (Physics.Raycast(mLocalTransform.position + Vector3.up * 0.35f, xPower > 0 ? Vector3.right : Vector3.left, Mathf.Abs(xPower) * 1.25f + 0.3f, mDefColMask))
                    {
                        if (!mPrevOnWall)
                        {
                            mSFX.Play(PSFX.WallLanding);
                            Effect(PlayerFXType.WallLanding);
                        }
                        mOnWall = true;
                        mOnWallTimer = 0.3f;
                        mJumpVector = new Vector3(xPower > 0 ? -1f : 1f, 3f, 0f);
                    }
                    else
                    {
                        mAirJumpTimer = 0;
                        mJumps = 0;
                        mIsOnGround = 0.2f;
                    }
                }
                break;
            }
            else if (layer == GlobalAccess.EnemyLayer || layer == GlobalAccess.BulletPhaseLayer)
            {
                canMove = false;
                break;
            }
        }
        if (canMove)
        {
            mLocalTransform.position += Vector3.right * xPower;
        }
        else
        {
            // A blocked move cancels the boost so it does not push against the wall over the
            // following steps.
            mBoost = 0;
        }
        mMoving = !(mXPower == 0);
        mXPower = 0;
    }
    /// <summary>
    /// Ground, wall, air and held jumps are checked in that order, so being grounded wins over a
    /// wall contact. The multiplier of 2 scales all launch velocities. Once all jumps are used, a
    /// held jump drives the jetpack.
    /// </summary>
    void Jump(bool newJump)
    {
        ForceField(false);
        float jump = 2;
        if (OnGround)
        {
            mJumps = 1;
            mIsOnGround = 0f;
            mIncreaseJump = 0.2f;
            // Detaches the player from any parent before leaving the ground.
            mLocalTransform.parent = null;
            mBody.velocity = Vector3.zero;
            if (mSFX != null)
            {
                mSFX.Play(PSFX.Jump);
            }
            mJumpVector = Vector3.up;
            mBody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
            mBody.velocity = mJumpVector * mJumpStrength * jump;
            Jumped = true;
            mOnWall = false;
            Effect(PlayerFXType.Jump);
            mAirJumpTimer = mAirJumpDelay;
        }
        else if (mOnWall || mOnWallTimer > 0f)
        {
            mJumps = 1;
            // For the diagonal (-1, 3, 0), normalizing gives about (-0.32, 0.95). After scaling x
            // by 3, y by 2.6, and with strength 0.5, the launch is about (-0.47, 1.23): the y part
            // becomes vertical velocity, and the x part becomes decaying mXJump.
            mJumpVector.Normalize();
            mJumpVector.x *= 3;
            mJumpVector.y *= 1.3f * jump;
            mJumpVector *= mJumpStrength;
            mBody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
            WallJump(mJumpVector);
            mJumpVector = Vector3.up;
            mOnWallTimer = 0;
            mOnWall = false;
            Effect(PlayerFXType.WallJump);
            mAirJumpTimer = mAirJumpDelay;

            if (mSFX != null)
            {
                mSFX.Play(PSFX.Jump);
            }
        }
        else if (newJump && mJumps < mMaxJumps && mAirJumpTimer <= 0)
        {
            if (mJumps < 2)
            {
                mJumps = 2;
            }
            else
            {
                mJumps++;
            }
            mIncreaseJump = mLimitSubJumps ? 0.15f : 0.2f;
            // Downward speed is cancelled first, so an air jump gives the same lift while falling.
            if (rigidbody.velocity.y < 0f)
            {
                Vector3 tempVel = mBody.velocity;
                tempVel.y = 0f;
                mBody.velocity = tempVel;
            }
            if (mSFX != null)
            {
                mSFX.Play(PSFX.AirJump);
            }
            mBody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
            mBody.velocity += Vector3.up * mJumpStrength * jump * (mLimitSubJumps ? 0.75f : 1f);
            AirJumped = true;
            mOnWall = false;
            Effect(PlayerFXType.AirJump);
            mAirJumpTimer = mAirJumpDelay;
        }
        else if (mIncreaseJump > 0)
        {
            mBody.velocity += Vector3.up * mIncreaseJump * jump * mIncreaseJumpStrength;
            Effect(PlayerFXType.IncreaseJump);
        }
        // When called from FixedUpdate, Time.deltaTime returns the fixed step, so the jetpack
        // starts after the jump has been held for mJetpackStartDelay. Using fewer jumps than the
        // maximum re-arms the jetpack start sound.
        if (mJumps >= mMaxJumps)
        {
            if (mJetpackStartTimer < mJetpackStartDelay)
            {
                mJetpackStartTimer += Time.deltaTime;
            }
            else
            {
                Utility(UtilityType.Jetpack);
            }
        }
        else
        {
            mJetpackPlaySound = true;
        }
    }
    /// <summary>
    /// True while grounded, with jumps left, or during the held-jump window. It does not check wall
    /// contact or the air-jump cooldown.
    /// </summary>
    public static bool CanJump()
    {
        if (Local.mIsOnGround > 0f)
        {
            return true;
        }
        if (Local.mJumps < Local.mMaxJumps)
        {
            return true;
        }
        if (Local.mIncreaseJump > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Vertical launch replaces all velocity. Horizontal launch goes into mXJump so that XUpdate
    /// moves the player by hand.
    /// </summary>
    private void WallJump(Vector3 force)
    {
        mBody.velocity = Vector3.zero;
        mBody.velocity = Vector3.up * force.y;
        mXJump = force.x;
    }
    /// <summary>
    /// Invulnerability and the force field block damage except in test mode. Shield utilities run
    /// before HP is reduced and may lower mDamageTaken. On a Moderate boss stage the rest is
    /// multiplied by the casual multiplier. For example, 10 damage with 4 blocked and a multiplier
    /// of 0.5 costs 3 HP.
    /// </summary>
    public static void Damage(float damage, Vector3 hitContact, string source)
    {
        if (Local.mInvulnerable || Local.mForceFieldActive)
        {
            if (!Local.mTest)
            {
                return;
            }
        }
        GamePlayAnalytics.DamageToPlayer(source, damage);
        mDamageTaken = damage;
        Local.Utility(UtilityType.Shield);
        if (StateManager.IsBoss && GlobalAccess.LevelDifficulty == LevelDifficulties.Moderate)
        {
            mDamageTaken *= Local.mCausualBossDmgMultiplier;
        }
        mHP -= mDamageTaken;
        mHP = Mathf.Clamp(mHP, 0, mMaxHP);
        PlayerSFX.RagdollImpact();
        if (mHP <= 0)
        {
            mHP = 0;
            Local.mFlasher.Blink(Color.red);
            Local.Die(hitContact);
        }
        else
        {
            Local.mFlasher.Blink(Color.red);
        }
        Local.Effect(PlayerFXType.TakeDamage);
    }
    /// <summary>
    /// Runs once per life, guarded by mDead and ignored after a win. It records the death and locks
    /// the player. Then it either hands over to the ragdoll or, without one, restores the level or
    /// shows the game-over popup.
    /// </summary>
    private void Die(Vector3 deathContact)
    {
        if (mWinGUI || mDead)
        {
            return;
        }
        // HP still above zero here means the death did not come from damage, and it is logged as
        // "lethal".
        GamePlayAnalytics.Death(InterestSystem.GetCurrentPiece(), mHP > 0 ? "lethal" : string.Empty, new Vector2(Position.x, Position.y), InterestSystem.GetLocalPosition());
        mHP = 0;
        mDeaths++;
        LivesController.PlayerDied();
        mDead = true;
        Dead = true;

        mBody.velocity = Vector3.zero;
        if (!mTest)
        {
            LootList.ReportDeath();
        }
        // Deactivates the player. Any respawn then happens through a later Lock(false).
        Lock(true);
        mSFX.Play(PSFX.Die);

        if (mRagdoll != null)
        {
            mRagdoll.StartWith((mLocalTransform.position - mPrevPos).normalized, deathContact);
        }
        else
        {
            if (!LivesController.GameOver())
            {
                GlobalAccess.Restore();
            }
            else
            {
				FunnelFlagAnalytics.GameOver();
                EZGUIPopups.DisplayGOPopupST();
            }
        }

        SlowMoController.SlowMoPunch(0.1f, 5);
    }
    #endregion
    #region Collision

    private bool touchLethal = false;
    private Vector3 lastEnterLethalPoint;
    public float LethalColliderTime = 0.05f;
    private float LethalColliderTimer = 0.0f;
    /// <summary>
    /// Remembers a point one unit out along the contact normal from where the lethal surface was
    /// first touched. This is the death contact used later.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("Lethal"))
        {
            touchLethal = true;
            lastEnterLethalPoint = collision.contacts[0].point + collision.contacts[0].normal * 1.0f;
            return;
        }
    }
    /// <summary>
    /// Lethal contact must last LethalColliderTime, summed in fixed steps. At 0.05 with a 0.02
    /// step, the third consecutive contact step kills. Other contacts are queued for
    /// HandleCollision.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        if (collision.collider.CompareTag("Lethal"))
        {
            touchLethal = true;
            LethalColliderTimer += Time.fixedDeltaTime;
            if (LethalColliderTimer >= LethalColliderTime) {
                touchLethal = false;
                LethalColliderTimer = 0.0f;
                Die (lastEnterLethalPoint);
            }
            return;
        }

        mCollisions.Add(collision);
    }
    /// <summary>
    /// Any contact this step counts as ground for 0.2 seconds, unless every usable contact's first
    /// normal points downward. That case, such as being wedged under a ceiling, is not grounded.
    /// Entries that are null, without a GameObject or inactive are skipped, and if all are skipped
    /// the player is not grounded either. A flat normal with y = 0 counts as ground.
    /// </summary>
    void HandleCollision()
    {
        if (mDisregardCollisions > 0)
        {
            mCollisions.Clear();
            return;
        }
        float ogTimer = mIsOnGroundAbs;
        mPrevOnWall = mOnWall;
        mOnWall = false;
        if (mCollisions.Count > 0)
        {
            mIsOnGround = 0.2f;
            mIsOnGroundAbs = 0.2f;
            mInCrack = true;
            for (int i = 0; i < mCollisions.Count; i++)
            {
                if (mCollisions[i] == null)
                {
                    continue;
                }
                if (mCollisions[i].gameObject == null)
                {
                    continue;
                }
                if (!mCollisions[i].gameObject.active)
                {
                    continue;
                }
                if (mCollisions[i].contacts[0].normal.y >= 0f)
                {
                    mInCrack = false;
                    break;
                }
            }
            if (mInCrack)
            {
                mIsOnGround = 0f;
                mIsOnGroundAbs = 0f;
                mCollisions.Clear();
                return;
            }
        }
        // Landing feedback plays only when the grounded timer goes from expired to running.
        if (mIsOnGroundAbs > 0 && ogTimer <= 0)
        {
            Effect(PlayerFXType.Landing);
            if (mSFX != null)
            {
                mSFX.Play(PSFX.Landing);
            }
        }
        if (mIsOnGroundAbs > 0)
        {
            mJetpackStartTimer = 0;
        }
        mCollisions.Clear();
    }
    /// <summary>
    /// Activates every gathered effect of the given type, so several effects can share one type.
    /// </summary>
    private void Effect(PlayerFXType fx)
    {
        if (mFXs == null)
        {
            return;
        }
        for (int i = 0; i < mFXs.Length; i++)
        {
            if (mFXs[i].mEffectType == fx)
            {
                mFXs[i].Activate();
            }
        }
    }
    #endregion
    public GameObject mForceField;
    private Collider mForceFieldCollider;
    public GameObject mForceFieldGFX;
    private float mDashTimer;
    private KeyState mPrevJumpState;
    private KeyState mPrevLeftState;
    private KeyState mPrevRightState;
    /// <summary>
    /// Starts true, so damage is ignored until the first ForceField(false) call.
    /// </summary>
    private bool mForceFieldActive = true;
    /// <summary>
    /// Switches the force field object, its collider, its graphics and both flags together. The
    /// collider is looked up once and cached. The field is raised on unlock, and Move, Jump and
    /// Shoot drop it.
    /// </summary>
    void ForceField(bool activate)
    {
        if (mForceField == null)
        {
            return;
        }
        if (activate)
        {
            mForceField.active = true;
            if (mForceFieldCollider == null)
            {
                mForceFieldCollider = mForceField.collider;
            }
            mForceFieldCollider.enabled = true;
            mForceFieldGFX.active = true;

            mForceFieldActive = true;
            ForceFieldUp = true;
        }
        else
        {
            mForceField.active = false;
            if (mForceFieldCollider == null)
            {
                mForceFieldCollider = mForceField.collider;
            }
            mForceFieldCollider.enabled = false;
            mForceFieldGFX.active = false;

            mForceFieldActive = false;
            ForceFieldUp = false;
        }
    }
    /// <summary>
    /// After energy was last spent, regeneration waits mEnergyRechargeDelay, then refills at
    /// mEnergyRegen per second up to the armor capacity. A rate of 0.1 with capacity 1 refills from
    /// empty in 10 seconds.
    /// </summary>
    void UtilityUpdate()
    {
        if (mEnergyRechargeTimer > 0)
        {
            mEnergyRechargeTimer -= Time.deltaTime;
        }
        else if (mEnergy < mArmorEnergy)
        {
            mEnergy = Mathf.Clamp(mEnergy + Time.deltaTime * mEnergyRegen, 0, mArmorEnergy);
        }
    }
    private float mEnergyRechargeTimer;
    private float mPreEnergy;
    /// <summary>
    /// Each equipped utility of the type gets the current energy and returns what is left, in array
    /// order. Only a change in energy restarts the recharge delay.
    /// </summary>
    void Utility(UtilityType type)
    {
        mPreEnergy = mEnergy;
        for (int i = 0; i < mUtility.Length; i++)
        {
            if (mUtility[i].mType == type)
            {
                mEnergy = mUtility[i].Activate(mEnergy);
            }
        }
        if (mEnergy != mPreEnergy)
        {
            mEnergyRechargeTimer = mEnergyRechargeDelay;
        }
    }
    /// <summary>
    /// Drains nothing unless the full amount is available. A successful drain restarts the recharge
    /// delay.
    /// </summary>
    public static bool EnergyDrain(float drain)
    {
        if (drain > Local.mEnergy)
        {
            return false;
        }
        Local.mEnergy -= drain;
        Local.mEnergyRechargeTimer = Local.mEnergyRechargeDelay;
        return true;
    }
    /// <summary>
    /// Force is applied as acceleration over one fixed step. The jetpack sound plays once until
    /// Jump re-arms it.
    /// </summary>
    public static void Jetpack(Vector3 force)
    {
        Local.mBody.velocity += force * Time.fixedDeltaTime;
        Local.Effect(PlayerFXType.JetPack);

        if (Local.mJetpackPlaySound)
        {
            if (Local.mSFX != null)
            {
                Local.mSFX.Play(PSFX.Jetpack);
            }
            Local.mJetpackPlaySound = false;
        }
    }
    public static float ShieldDamgeCheck()
    {
        return mDamageTaken;
    }
    /// <summary>
    /// Lowers the pending damage that Damage is about to subtract.
    /// </summary>
    public static void ShieldBlock(float block)
    {
        mDamageTaken -= block;
        Local.Effect(PlayerFXType.ShieldBlock);
    }
    /// <summary>
    /// Adds an additive horizontal boost in the direction of the last dash key.
    /// </summary>
    public static void Dash(float force)
    {
        Local.Boost(Vector3.right * (Local.mDashLeft ? -force : force), false, true);
    }
}
