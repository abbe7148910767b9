/*
 * Defines loot pickups and their helpers. When the player touches a Loot, it reports its ID to
 * LootList, hides itself and activates its death effects. Once SetID ties a Loot to a Piece
 * ancestor, a timer started each second mirrors that Piece's active state. SetState refuses to
 * show loot that LootList already marks as taken. LootGFXDisabler keeps a child graphic hidden
 * when it is re-enabled against the wanted state. LootTableGroup picks an index by weighted
 * ratios, which a modifier can shift. LootResult totals the collected loot with a rounded-up
 * boost.
 */
using UnityEngine;

public class FinalLoot : MonoBehaviour { }

public class FinalLootMarker : MonoBehaviour { }

public class Loot : Deactivatable
{
	public bool mEndLoot = false;
	public int mRarity = 0;
	public EnemyDeathEffect[] mDeathEffects;

    public int mID;

    bool mTaken = false;
	GameObject mPiece = null;
	GameObject mGO = null;
	[HideInInspector] public Enemy mEnemy = null;
    private string mLootName = "Troid";
	private LootGFXDisabler[] mGFXs;
    public int mLootValue = 1;
	Transform mTrans;

	public string LootName
	{
		get
		{
			return mLootName;
		}
	}

	protected override void Awake()
	{
		mIsLoot = true;
		mTrans = base.transform;

		// GetComponentsInChildren includes this object's own transform, so mChildren also holds
		// this game object.
		Transform[] tr = GetComponentsInChildren<Transform>();
		mChildren = new GameObject[tr.Length];
		for (int i = 0; i < mChildren.Length; i++)
		{
			mChildren[i] = tr[i].gameObject;
		}
		mGFXs = GetComponentsInChildren<LootGFXDisabler>();
		mGO = base.gameObject;
		// A state requested before Awake is applied only now, once mGO and mGFXs exist.
		if (mGotPreState)
		{
			SetState(mPreState);
		}
    }

	public void SetID(int id)
	{
		mID = id;
        mResetAtRestart = false;

		Transform check = base.transform;
		Piece p = GetComponent<Piece>();
		// The search starts at this object and climbs the parents until it finds a Piece. If it
		// reaches the root without one, mPiece stays null and no polling starts.
		while (p == null)
		{
			if (check.parent == null)
				break;
			check = check.parent;
			p = check.GetComponent<Piece>();
		}
		if (p != null)
		{
			mPiece = p.gameObject;
			// A random 1 to 2 second first delay spreads the checks of many loot objects across
			// frames.
			InvokeRepeating("StateCheck", Random.value + 1f, 1f);
		}
	}

	void OnTriggerEnter(Collider other)
	{

		if (mEndLoot)
			return;

		if (mTaken)
			return;

		if (!mGO.active)
			return;

		if (other.tag != "Player")
		{
			return;
		}

		// mTaken is set before anything else, so a second trigger in the same pickup returns
		// early.
		mTaken = true;
		LootList.ReportLoot(mID);
		SetState(false);
		for (int i = 0; i < mDeathEffects.Length; i++)
		{
			if (mDeathEffects[i] != null)
				mDeathEffects[i].Activate();
		}
	}

	void OnEnable()
	{
        mTrans.rotation = Quaternion.identity;
		// On enable, the loot stays hidden if its Piece is inactive or LootList reports its ID as
		// taken or temporarily taken.
		if (mPiece != null && !mPiece.active)
		{
			SetState(false);
			return;
		}
        else if (LootList.CheckTaken(mID) || LootList.CheckTempTaken(mID))
        {
            SetState(false);
            return;
        }

		mTaken = false;

		for (int i = 0; i < mGFXs.Length; i++)
		{
			mGFXs[i].SetWantedActivition(true);
		}
		SetState(true);

        if (mPiece != null)
        {
            CancelInvoke("StateCheck");
            InvokeRepeating("StateCheck", Random.value + 1f, 1f);
        }
    }

	void OnDisable()
	{
		if (mPiece != null && !mPiece.active)
			return;
        else if (LootList.CheckTaken(mID) || LootList.CheckTempTaken(mID))
            return;
        if (mEnemy == null)
        {
            Debug.Log("GLITCH: Could not Enable Loot due to mEnemy being null!");
            return;
        }
        // If the owning enemy's HP is at or below zero, the loot is set active again.
        if (mEnemy.mCurHP <= 0)
        {
            SetState(true);
        }
	}

	void StateCheck()
	{
		if (mPiece != null)
		{
			if (!mPiece.active)
			{
				SetState(false);
				CancelInvoke("StateCheck");
				InvokeRepeating("StateCheck", Random.value + 1f, 1f);
			}
			else
			{
				SetState(true);
			}
		}
		else
		{
			Debug.Log("GLITCH: Loot StateCheck failed due to mPiece being null!");
		}
	}

	public override void SetState(bool state)
	{
		// Every hide request restarts the StateCheck polling, even when the object is already
		// hidden.
		if (!state)
		{
			CancelInvoke("StateCheck");
			InvokeRepeating("StateCheck", Random.value + 1f, 1f);
		}
		if (state == mGO.active)
		{
			return;
		}
        // This re-enters SetState with false, which cannot reach this branch again, so the
        // recursion stops after one step.
        if (state && LootList.CheckTaken(mID))
		{
			SetState(false);
			return;
		}

		for (int i = 0; i < mGFXs.Length; i++)
		{
			mGFXs[i].SetWantedActivition(state);
		}
        base.SetState(state);
        
		if (state)
		{
			// Showing the loot clears mTaken, so it can be picked up again.
			mTaken = false;
		}
	}

	public void Activate(Vector3 pos)
	{
		mTrans.position = pos;
		SetState(true);
	}
}

public struct LootData
{
    public int mIndex;
    public bool mJackpot;
    public Vector3 mPos;
    public bool mTaken;
    public bool mTempTaken;
    public string mLootName;
	public int mLootValue;
    public Transform mParent;
    public Loot mLoot;
	public Enemy mEnemy;

    public LootData(int index, bool jackpot, Vector3 pos, Transform par, Enemy enemy)
    {
        mIndex = index;
        mJackpot = jackpot;
        mPos = pos;
        mTaken = false;
        mTempTaken = false;
        mLootName = string.Empty;
		mLootValue = 0;
        mParent = par;
        mLoot = null;
		mEnemy = enemy;
    }
}

public struct LootMarkerData
{
    public Vector3 mPos;
    public Transform mParent;
    public int mRarity;
	public bool mFlatRarity;
	public Enemy mEnemy;

	public LootMarkerData(Vector3 pos, Transform par, int preDefinedRarity, bool flatRarity, Enemy enemy)
	{
		mPos = pos;
		mParent = par;
		mRarity = preDefinedRarity;
		mFlatRarity = flatRarity;
		mEnemy = enemy;
	}
}

public class LootGFXDisabler : MonoBehaviour
{
	GameObject mGO;
	bool mWantedState = true;

    void Awake()
    {
        mGO = base.gameObject;
    }

	void OnEnable()
	{
		// A parent reactivating this object turns it straight back off if its last wanted state
		// was false.
		if (!mWantedState)
		{
			mGO.active = false;
		}
	}

	public void SetWantedActivition(bool act)
	{
		mWantedState = act;
	}
}

public struct LootResult
{
	int mCollected;
	int mMissed;
	int mFromBoost;

	public LootResult(int got, int missed, float boostMultiplier)
	{
		mCollected = got;
		mMissed = missed;
		// The boost is rounded up. For example, 5 collected with a 0.3 multiplier gives 2 from
		// boost and a total of 7.
		mFromBoost = Mathf.CeilToInt(mCollected * boostMultiplier);
	}

	public int Collected { get { return mCollected; } }
	public int Missed { get { return mMissed; } }
	public int FromBoost { get { return mFromBoost; } }
	public int Total { get { return Collected + FromBoost; } }
	/// <summary>
	/// Max with 1 keeps the divisor at least 1, so 0 collected and 0 missed gives 0 instead of
	/// dividing by zero.
	/// </summary>
	public float CollectedRatio { get { return Collected / Mathf.Max(1f, (float)(Collected + Missed)); } }
}

[System.Serializable]
public class TierList
{
	public int mStartLevel;
	public Loot mCommon;
	public Loot[] mRares;
	public int[] mRarity;
}

[System.Serializable]
public class LootTableGroup
{
	public int mLevel;
	public Loot[] mLoot;
	public int[] mRatios;
	int mTotalRatio;
	public float mBalancePower = 0.2f;
	float mBalancer;

	/// <summary>
	/// Initialize must run before GetLoot, because the roll range and the balancer depend on it.
	/// </summary>
	public void Initialize()
	{
		mTotalRatio = 0;
		for (int i = 0; i < mRatios.Length; i++)
		{
			mTotalRatio += mRatios[i];
		}
		// For example, ratios {6,3,1} with power 0.2 give a total of 10 and a balancer of 2.
		mBalancer = mBalancePower * mTotalRatio;
	}

	public int GetLoot(float modifier)
	{
		int roll = Random.Range(1, mTotalRatio + 1);
		// The roll is shifted up by ceil(modifier × balancer) and clamped to 0..total. Roll 5 with
		// modifier 1 becomes 7; the loop then stops at index 1, where the running sum reaches 9. A
		// positive modifier therefore favours later entries.
		roll = Mathf.Clamp(roll + Mathf.CeilToInt(modifier * mBalancer), 0, mTotalRatio);
		int index = -1;
		int sum = 0;
		while (sum < roll && index < mLoot.Length)
		{
			index++;
			sum += mRatios[index];
		}
		// A clamped roll of 0 skips the loop and leaves -1, which falls back to the first entry.
		if (index < 0)
			index = 0;
		return index;
	}
}
