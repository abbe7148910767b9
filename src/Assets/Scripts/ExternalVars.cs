/*
 * Fetches remote game variables through Playtomic, stores each as a PlayerPrefs string, then has
 * every manipulator apply them. Start registers the static instance and schedules the first load;
 * ForceLoad schedules another through it. Flags keep Playtomic initialization to once, block
 * overlapping fetches and merge repeated manipulate requests.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ExternalVars : MonoBehaviour
{
	public ExternalManipulator[] mManipulators;
	
	private bool mInitialized;
	private bool mFetching;

	private static ExternalVars Local;

	private void Start()
	{
		Local = this;
		Invoke("DelayedStart", 2.5f);
	}
	
	private void DelayedStart()
	{
		LoadExternal();
	}

	public static void ForceLoad()
	{
		// Does nothing before any instance's Start has run.
		if (Local != null) Local.DelayedLoad();
	}

	private void DelayedLoad()
	{
		System.GC.Collect();
		Invoke("LoadExternal", 2.5f);
	}

	private void LoadExternal()
	{
		if (!mInitialized){
			Playtomic.Initialize(0, "YOUR_PUBLIC_KEY", "YOUR_PRIVATE_KEY");
			Playtomic.Log.View();
			Playtomic.Log.Freeze();
			mInitialized = true;
		}
		
		if (!mFetching) {
			mFetching = true;
			StartCoroutine(LoadGameVars());
		}
	}

	private IEnumerator LoadGameVars()
	{
		yield return StartCoroutine(Playtomic.GameVars.Load());

		var response = Playtomic.GameVars.GetResponse("Load");

		if (response.Success)
		{
			var builder = new StringBuilder();
			foreach(var key in response.Data.Keys)
			{
                // Reset so each key starts from an empty builder; the replacement covers the whole
                // name, e.g. key "speedQZmax" becomes "GV_speed_max".
                builder.Length = 0;
				PlayerPrefs.SetString(builder.Append("GV_").Append(key).Replace("QZ", "_").ToString(), response.Data[key]);
				// One key per frame spreads the writes over frames.
				yield return 0;
			}
			Debug.Log(Time.frameCount+": Updated GameVars");
		}
		else
		{
			Debug.Log("GameVars failed because of " + response.ErrorCode + ": " + response.ErrorDescription);
		}

		// Runs on failure too, so manipulators use whatever PlayerPrefs already holds.
		Manipulate();
		mFetching = false;
		System.GC.Collect();
		yield return 0;
	}
	
	private bool mInvokingManipulate;
	
    private void Manipulate()
	{
		if (mInvokingManipulate)
		{
			return;
		}
		
		mInvokingManipulate = true;
		// Requests arriving during this 0.5 second wait are dropped.
		Invoke("DelayedManipulate", 0.5f);
	}
	
	private void DelayedManipulate()
	{
		for (var i = 0; i < mManipulators.Length; i++)
		{
			try
			{
				mManipulators[i].Handle();
			}
			catch (System.Exception e)	// a malformed GameVar: the other manipulators still apply theirs
			{
				Debug.Log(Time.frameCount + ": GameVars for " + mManipulators[i].GetType().Name + " failed: " + e.Message);
			}
		}
		
		StateManager.RequestGarbageCollection();
		mInvokingManipulate = false;
	}
}
