/*
 * Steers a rigidbody after a follow point, picks a nearby enemy, aims a turret at it, and fires
 * while the player has energy. In automatic mode Update finds the target and aims, and FixedUpdate
 * moves and shoots; in manual mode Activate does this for one shot. The face material changes with
 * whether a target is held. On the main menu the drone only moves, following the point inside the
 * assigned prefab.
 */
using UnityEngine;

/// <summary>
/// Drone that follows the player and fires at nearby enemies
/// </summary>
public class Drone : MonoBehaviour
{
    #region Fields

    public bool mIsMainMenu;
    public bool mAutomatic = true;
    public bool mArmed = true;
    public OrbitPoint mOrbitPrefab;

    public DroneFinController mFinController;

    public float mMoveSpeed = 10f;
    Transform mFollowTarget;
    public WeaponTurret mTurret;
    public float mEnergyCost;
    public MeshRenderer mFace;
    public SpakkFaceGroup[] mFaces;

    public float mMaxDistance = 10f;

    // helpers
    Transform mTransform;
    Rigidbody mBody;
    Enemy mTarget;
    Vector3 mDist;
	Vector3 mPlayerDist;
    Vector3 mTempVel, mTempDist;
    /// <summary>
    /// Starts at -1, which matches no mood, so the first ChangeMood call always sets a face.
    /// </summary>
    int mMood = -1; // the mood the face shows, none at first

    #endregion

    #region Functions

    void Awake()
    {
        if (!mIsMainMenu)
        {
            mFollowTarget = (Instantiate(mOrbitPrefab, Vector3.zero, Quaternion.identity) as OrbitPoint).Point;
            // Reparents the spawned orbit object, two levels above its point, under the generation
            // root.
            mFollowTarget.parent.parent = GenerationTable.Root;
        }
        else
            mFollowTarget = mOrbitPrefab.Point;
        
        mTransform = transform;
        mBody = rigidbody;
        // With player following off and a follow speed of zero, aiming comes from the drone
        // setting mTarget and calling FollowTarget.
        mTurret.mFollowPlayer = false;
        mTurret.PartOfGroup = true;
        mTurret.mFollowSpeed = 0f;

        // 10 becomes 100, so UpdateMovement can compare it with sqrMagnitude without a square
        // root.
        mMaxDistance *= mMaxDistance; // squaring it

    }

    /// <summary>
    /// Fires a shot
    /// </summary>
    public virtual void Activate()
    {
        if (mAutomatic)
            return;
        // Skips the target search while the weapon is still cooling down; Shoot checks this timer
        // again.
        if (mTurret.mWeapon.mTimer > 0f)
            return;

        UpdateTarget();
        if (mTarget == null)
            return;
        mTurret.mTarget = mTarget.mTrans;
        mTurret.FollowTarget();
        Shoot();
    }

    void Update()
    {
        if (mIsMainMenu)
            return;
        if (Player.ForceFieldUp)
            return;

        if (!mAutomatic)
            return;
        
        UpdateTarget();
        if (mTarget == null)
        {
            ChangeMood(DroneMood.Normal);
            return;
        }
        
        ChangeMood(DroneMood.Angry);
        
        mTurret.mTarget = mTarget.mTrans;
        mTurret.FollowTarget();
    }

    void FixedUpdate()
    {
        if (mIsMainMenu)
        {
            UpdateMovement();
            return;
        }

        if (Player.ForceFieldUp)
        {
            // While the force field is up the drone sits on the player with no steering, but the
            // shoot check below still runs.
            mTransform.position = Player.Position;
        }
        else
        {
            UpdateMovement();
        }

        if (mTarget != null && mTurret.mTarget != null)
            Shoot();
    }

    void UpdateTarget()
    {
        // A held target is kept until it is farther than about 8.06 units (squared 65) or has no
        // HP. This is beyond the 6.3-unit search radius, so an edge target is not dropped and
        // regained each frame. Clearing returns before searching, so a new target is found on the
        // next call.
        if (mTarget != null)
        {
            // only go a bit further out
            if (Vector3.SqrMagnitude(mTarget.mTrans.position - mTransform.position) > 65f)
            {
                mTarget = null;
                return;
            }
            
            if (mTarget.mCurHP <= 0f)
            {
                mTarget = null;
                return;
            }
            return;
        }

        Transform tempTrans = EnemyTracker.GetEnemy(mTransform.position, 6.3f, false);
        if (tempTrans != null)
        {
            mTarget = tempTrans.GetComponent<Enemy>();
        }

    }

    void UpdateMovement()
    {
        mDist = mFollowTarget.position - mTransform.position;
        // Beyond the maximum range the drone teleports to the player, stops, and skips the rest of
        // the step.
        if (!mIsMainMenu && mDist.sqrMagnitude > mMaxDistance)
        {
            mTransform.position = Player.Position;
            mBody.velocity = Vector3.zero;
            return;
        }

		// Don't jump on the player because this thing has such little mass
		mPlayerDist = Player.Position - mTransform.position;
		if(mPlayerDist.sqrMagnitude < 3f)
		{
			// Pushes away from the player within about 1.73 units. The factor runs from 2.5 at
			// zero distance to 1 at the edge; a squared distance of 1 gives (2+2)/2 = 2.
			mBody.velocity -= mPlayerDist.normalized * mMoveSpeed * ((2f+(3f-mPlayerDist.sqrMagnitude))/2f) * Time.fixedDeltaTime; // more force is applied very close to the player
		}
		
        if (mDist.sqrMagnitude > 1f)
        {
            if (mDist.sqrMagnitude > 5f)
            {
                // Far from the point, the push scales with the raw offset, times 2 plus the height
                // when the point is above. An offset of (2, 2, 0) has squared length 8 and gets a
                // factor of 4.
                mBody.velocity += mDist * mMoveSpeed * Time.fixedDeltaTime * (mDist.y>0f?2f+mDist.y:1f);
            }
            else
            {
                mBody.velocity += mDist.normalized * mMoveSpeed * Time.fixedDeltaTime;
            }
            
            mTempVel = mBody.velocity;
            // Caps the speed at 7 units per second by comparing squared values.
            if (mTempVel.sqrMagnitude > 7f * 7f)
                mBody.velocity = mTempVel.normalized * 7f;

            // if not close enough and too far from the player
            if (mPlayerDist.sqrMagnitude > 4f * 4f)
            {
                // Moves the drone onto the line to the player, exactly 4 units from it.
                mTempDist = mPlayerDist;
                mTempDist = mTempDist.normalized * 4f;
                mTempDist = Player.Position - mTempDist;
                mTransform.position = mTempDist;
            }
        }
        else
        {
            // Within 1 unit of the point, a half-strength push is applied away from it.
            mBody.velocity -= mDist.normalized * mMoveSpeed * 0.5f * Time.fixedDeltaTime;
        }

        mFinController.Adjust(mBody.velocity.sqrMagnitude);

        if (Time.fixedDeltaTime == 0f)
            return; // skip the rotation

        // Only faces its velocity when it has no target, turning up to 360 degrees per second and
        // ignoring speeds of 0.1 or less.
        if (mTarget == null)
        {
            if (mBody.velocity.sqrMagnitude <= 0.01f)
                return;
            mTransform.rotation = Quaternion.RotateTowards(mTransform.rotation, Quaternion.LookRotation(mBody.velocity.normalized, Vector3.up), Time.fixedDeltaTime * 360f);
        }
    }

    void Shoot()
    {
        if (!mArmed)
            return;
        if (mTurret.mWeapon == null)
            return;
        if (mTurret.mWeapon.mTimer > 0)
            return;
        
        if (Player.EnergyDrain(mEnergyCost))
        {
            mTurret.Shoot(false);
            mFinController.Adjust(-100f);
        }
    }

    void ChangeMood(DroneMood mood)
    {
        // Repeated calls with the same mood return early, so a new random face is not picked every
        // frame. Each case indexes mFaces by the mood's int value and leaves the material alone
        // when that group is empty.
        if ((int)mood == mMood)
            return;
        mMood = (int)mood;

        switch (mood)
        {
            case DroneMood.Normal:
                if (mFaces[(int)DroneMood.Normal].Length > 0)
                    mFace.material = mFaces[(int)DroneMood.Normal].GetRandom();
                break;
            case DroneMood.Happy:
                if (mFaces[(int)DroneMood.Happy].Length > 0)
                    mFace.material = mFaces[(int)DroneMood.Happy].GetRandom();
                break;
            case DroneMood.Angry:
                if (mFaces[(int)DroneMood.Angry].Length > 0)
                    mFace.material = mFaces[(int)DroneMood.Angry].GetRandom();
                break;
            case DroneMood.Sad:
                if (mFaces[(int)DroneMood.Sad].Length > 0)
                    mFace.material = mFaces[(int)DroneMood.Sad].GetRandom();
                break;
            case DroneMood.Derp:
                if (mFaces[(int)DroneMood.Derp].Length > 0)
                    mFace.material = mFaces[(int)DroneMood.Derp].GetRandom();
                break;
        }
    }
    #endregion
}
