using UnityEngine;

[System.Serializable]
public class NeoState
{
	public string mName = string.Empty;
	public int mPriority = 0;
	public int[] mSensorIndices = new int[0];
	public int[] mActionIndices = new int[0];
	
	public SensorGroupCondition mCondition;
	public bool mDoUntilFinished = false;
	
	private bool mResult = false;
	
	public NeoStateMachine Machine { get; set; }
	
	public virtual bool Check ()
	{
		switch(mCondition)
		{
			case SensorGroupCondition.Or:
				for (int i = 0; i < mSensorIndices.Length; ++i)
				{
					if (Machine.mSensors[mSensorIndices[i]].Check())
					{
						return true;
					}
				}				
				return false;
			case SensorGroupCondition.And:
				for (int i = 0; i < mSensorIndices.Length; ++i)
				{
					if (Machine.mSensors[mSensorIndices[i]].Check() == false)
					{
						return false;
					}
				}
				return true;
			case SensorGroupCondition.AlwaysTrue:
        if (mSensorIndices.Length > 0)
        {
          Debug.LogError("It's worth noting that the State " + mName + " on the StateMachine " + Machine.name + " contains Sensors but is set to True, so it will always return true.");
        }
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Callback that is called per state we switch to.
	/// </summary>
	public virtual void BeginState ()
	{
		for (int i = 0; i < mActionIndices.Length; ++i)
		{
			Machine.mActions[mActionIndices[i]].BeginAction();
		}
	}
	
	/// <summary>
	/// Callback that is called per state we switch away from.
	/// </summary>
	public virtual void EndState()
	{
		for (int i = 0; i < mActionIndices.Length; ++i)
		{
			Machine.mActions[mActionIndices[i]].EndAction();
		}
	}
	
	/// <summary>
	/// Updates the state and returns true as long as any action return true.
	/// </summary>
	/// <returns>
	/// <c>true</c> if any action is still running, otherwise <c>false</c>.
	/// </returns>
	public virtual bool UpdateState ()
	{
		mResult = false;
		for (int i = 0; i < mActionIndices.Length; ++i)
		{
			if (Machine.mActions[mActionIndices[i]].UpdateAction())
			{
				mResult = true;
			}
		}
		
		return mResult;
	}
}
