/*
 * Registry of premade stages and bosses, reached through a static instance and matched by name
 * ignoring case and outer whitespace.
 */
using System;
using UnityEngine;

public class PremadeLevels : MonoBehaviour
{
	public PremadeLevel[] mStages;
	public PremadeLevel[] mBosses;

	private static PremadeLevels Local;

	void Awake()
	{
		Local = this;
	}

	private PremadeLevel LGet(string str)
	{
		str = str.Trim().ToLower();

		for(int i = 0; i < mStages.Length; i++)
		{
			if(mStages[i].mString.Trim().ToLower().CompareTo(str) == 0)
			{
				// A matched stage name is also registered as a special mode.
				SpecialModes.AddMode(str);
				return mStages[i];
			}
		}

		return null;
	}

	public static PremadeLevel Get(string str)
	{
		// Returns null for an empty name or before Awake has run.
		if(Local == null ||
		   str.Length == 0)
		{
			return null;
		}
		
		return Local.LGet(str);
	}

	private PremadeLevel LGetBoss(string str)
	{
		str = str.Trim().ToLower();

		for(int i = 0; i < mBosses.Length; i++)
		{
			if(mBosses[i].mString.Trim().ToLower().CompareTo(str) == 0)
			{
				return mBosses[i];
			}
		}
		
		return null;
	}
	
	public static PremadeLevel GetBoss(string str)
	{
		// A boss lookup can arrive before Awake, so it searches the scene for the instance and
		// keeps it.
		if(Local == null)
		{
			Local = FindObjectOfType(typeof(PremadeLevels)) as PremadeLevels;
			if(Local != null)
			{
				Debug.Log("Premade.Local was null, but we found it.");
			}
			else
			{
				Debug.Log("PremadeLevel.Local == null");
			}
		}

		if(Local == null ||
		   str.Length == 0)
		{
			return null;
		}
		
		return Local.LGetBoss(str);
	}
}
