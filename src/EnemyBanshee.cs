/*
 * An enemy that runs the base Enemy behaviour until the player comes within range or it takes
 * damage, then switches to a physics-driven charge. While charging, its rigidbody is
 * non-kinematic, a repeating invoke pushes it toward the player, its HP drains over time, and
 * particle bursts quicken as HP falls. Touching the player damages them and kills it. StopAttack
 * undoes the charge state, and Restore returns the pieces and position to their start.
 */
using UnityEngine;

public class EnemyBanshee : Enemy
{
	public float mAttackRange = 10;
	public float mStartFollowForce = 300;
	public float mEndFollowForce = 600;
	public float mDamage = 50;
	private bool mAttack;
	private float mStoredForce;
	private Rigidbody mBody;
	public ParticleEmitter mAttackEmitter;
	private float mEmitterTimer;
	public float mHPDecay = 5;
	public float mSpeedTiltPeak = 7.5f;
	public float mMaxSpeedTilt = 45;
	public float mSpeedTiltSpeed = 45;
	public Transform[] mBotPieces;
	public Transform mTopPiece;
	public float mTopRotation = 600;
	private Vector3 mStartPos;
	private Transform mStartParent;
	private Vector3[] mBotStartPos;
	
	protected override void Awake ()
	{
		base.Awake();
		
		// Squared once so Update can compare against SqrMagnitude without a square root; the
		// default 10 becomes 100.
		mAttackRange*=mAttackRange;
		mBody = rigidbody;
		mBody.isKinematic = true;
		
		mStartPos = mTrans.position;
		
		mAttackEmitter.emit = false;
		mAttackEmitter.ClearParticles();
		
		mStartParent = mTrans.parent;
		
		mTopPiece.localRotation = Quaternion.identity;
		
		// Local positions of the bottom pieces are kept because Attack reparents them to
		// GenerationTable.Root, and Restore puts them back under this transform at these
		// positions.
		mBotStartPos = new Vector3[mBotPieces.Length];
		for (int i = 0 ; i < mBotPieces.Length ; i++)
			mBotStartPos[i] = mBotPieces[i].localPosition;
	}
	
	protected override void Update ()
	{
		if (LevelRestorer.ClearProjectiles)
		{
			StopAttack();
		}
		
		if (!mAttack)
		{
			base.Update();
			
			if (!Player.Dead)
			if (Vector3.SqrMagnitude(Player.Position-mTrans.position) <= mAttackRange)
			{
				Attack();
			}
			return;
		}
		
		if (Player.Dead)
		{
			StopAttack();
		}
		
		// Counts seconds since the last AddDirectionForce, which scales its push by this value and
		// then resets it to zero.
		mStoredForce+=Time.deltaTime;
		
		mCurHP-= Time.deltaTime*mHPDecay;
		if (mCurHP <= 0)
		{
			Die();
		}
		
		mEmitterTimer-= Time.deltaTime;
		if (mEmitterTimer <= 0)
		{
			// Lower HP gives shorter particle life and shorter gaps between bursts: at full HP the
			// gap is 1.1 s, at half HP about 0.575 s, and near zero 0.05 s; particle energy is
			// 0.75 of the gap.
			mAttackEmitter.minEnergy = Mathf.Lerp(.05f, 1.1f, mCurHP/mHP)*.75f;
			mAttackEmitter.maxEnergy = mAttackEmitter.minEnergy;
			mAttackEmitter.Emit();
			mEmitterTimer = Mathf.Lerp(.05f, 1.1f, mCurHP/mHP);
			
			SoundManager.PlayPW(33);
		}
		
		// Maps x velocity, clamped to plus or minus mSpeedTiltPeak, onto a z tilt from
		// +mMaxSpeedTilt to -mMaxSpeedTilt; with defaults, 7.5 or more gives -45, 0 gives 0, -7.5
		// gives +45, approached at mSpeedTiltSpeed degrees per second.
		mTrans.rotation = Quaternion.RotateTowards(mTrans.rotation, Quaternion.Euler(Vector3.forward*Mathf.Lerp(mMaxSpeedTilt, -mMaxSpeedTilt, (Mathf.Clamp(mBody.velocity.x, -mSpeedTiltPeak, mSpeedTiltPeak)+mSpeedTiltPeak)/(mSpeedTiltPeak*2))), mSpeedTiltSpeed*Time.deltaTime);
		// Top spin is proportional to clamped x velocity, reaching the full 600 degrees per second
		// at the peak speed.
		mTopPiece.Rotate(Vector3.up*Time.deltaTime*mTopRotation*(Mathf.Clamp(mBody.velocity.x, -mSpeedTiltPeak, mSpeedTiltPeak)/mSpeedTiltPeak));
	}
	
	private void Attack()
	{
		mAttack = true;
		// The first push comes after a random 0.25 to 1.25 s, then one every 0.25 s.
		InvokeRepeating("AddDirectionForce", Random.value+0.25f, 0.25f);
		mBody.isKinematic = false;
		SoundManager.Play(27);
		
		mAttackEmitter.emit = true;
		
		// Unparented so physics moves it in world space; StopAttack restores mStartParent.
		mTrans.parent = GenerationTable.Root;
		
		mRagdoll.Force();
		foreach (Transform bp in mBotPieces)
			bp.parent = GenerationTable.Root;
	}
	
	private void StopAttack()
	{
		CancelInvoke();
		if (mBody != null)
			mBody.isKinematic = true;
		mAttack = false;
		
		if (mAttackEmitter != null)
		{
			mAttackEmitter.emit = false;
			mAttackEmitter.ClearParticles();
		}
		mTrans.parent = mStartParent != null ? mStartParent : GenerationTable.Root;
		
		mAttackEmitter.emit = false;
		
		mTopPiece.localRotation = Quaternion.identity;
		mRealPos = mTrans.position;
	}
	
	public override void Die()
	{
		DeathEffects();
		mSkipDFX = true;
		mCurHP = 0;
		StopAttack();
		// The ragdoll is cleared only while base.Die runs and put back afterwards, so Restore can
		// still deactivate it.
		EnemyRagdoller temp = mRagdoll;
		mRagdoll = null;
		base.Die();
		mRagdoll = temp;
	}
	
	public override void Damage(float damage)
	{
		base.Damage(damage);
		
		if (!mAttack)
		{
			Attack();
		}
	}
	
	private void AddDirectionForce()
	{
		// Push equals direction times stored seconds times a force that falls with HP: 600 per
		// second at full HP, 300 near zero.
		mBody.AddForce((Player.Position-mTrans.position).normalized*mStoredForce*Mathf.Lerp(mStartFollowForce, mEndFollowForce, mCurHP/mHP));
		mStoredForce = 0;
	}
	
	private void OnCollisionEnter(Collision col)
	{
		// Hitting the player deals mDamage and consumes the banshee.
		if (col.gameObject.layer == GlobalAccess.PlayerLayer)
		{
			Player.Damage(mDamage, mTrans.position, "Banshee");
			Die();
		}
	}
	
	public override void Restore()
	{

		mRagdoll.Deactivate();
		base.Restore();
		
		// Bottom pieces are reattached only when it survived; a dead one only has its ragdoll
		// deactivated again.
		if (mCurHP <= 0)
		{
			mRagdoll.Deactivate();
		}
		else
		{
			
			for (int i = 0 ; i < mBotPieces.Length ; i++)
			{
				mBotPieces[i].parent = mTrans;
				mBotPieces[i].localPosition = mBotStartPos[i];
			}
		}
		
		StopAttack();

		if (mTrans != null)
		{
			mTrans.position = mStartPos;
		}
	}
}
