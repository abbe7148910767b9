using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// For whatever reason, we have old pieces enabled. This makes this
/// manager class, for serialization purposes only, for module utilities
/// to figure out which modules are applicable to be active, and to
/// dump the rest.
/// </summary>
[Serializable]
public class ModuleSet
{
	public int mPriority = 0;
	public string mID = string.Empty;
	public UtilityEquip mModule = null;
}

/// <summary>
/// Keeps the highest-priority unlocked entry for each module type and hands those modules to
/// mWardrobe.
/// </summary>
public class ModuleManager : MonoBehaviour
{
	private static ModuleManager Local = null;

	public EquipPlayer mWardrobe = null;
	public ModuleSet[] mModules = null;

	void Awake()
	{
		Local = this;

		// Same thresholds and keys as LionDrive's ACTIVATE_LION_DRIVE block, so keep them in step.
		int level = Progression.Level;
		if(level <= 1){
			PlayerPrefs.SetInt("textfieldOFF",0);
		}
		if(level >= 2){
			PlayerPrefs.SetInt("textfieldOFF",1);
		}
		
		if(level >= 3){
			PlayerPrefs.SetInt("BossScreenOFF",1);
		}
		else{
			PlayerPrefs.SetInt("BossScreenOFF",0);
		}
		
		if(level >= 5){
			PlayerPrefs.SetInt("Spakk2",1);
		}
		else{
			PlayerPrefs.SetInt("Spakk2",0);
		}
		
		if(level >= 10){
			PlayerPrefs.SetInt("Jetpack1",1);
		}
		else{
			PlayerPrefs.SetInt("Jetpack1",0);
		}
	}

	public static void Load()
	{
		// Needs an instance that has run Awake, since Local is only set there.
		Local.LLoad();
	}
	private void LLoad()
	{
		List<ModuleSet> modules = new List<ModuleSet>();

		for(int i = 0; i < mModules.Length; i++)
		{
			// An empty mID means always available; otherwise the PlayerPrefs key must equal 1.
			if(mModules[i].mID == string.Empty ||
			   PlayerPrefs.GetInt(mModules[i].mID, 0) == 1)
			{
				bool insert = true;
				for(int j = 0; j < modules.Count; j++)
				{
					if(mModules[i].mModule.mType == modules[j].mModule.mType)
					{
						if(mModules[i].mPriority > modules[j].mPriority)
						{
							// A higher priority replaces the kept entry. For example, priorities 1
							// then 3 of one type keep 3.
							modules.RemoveAt(j);
							break;
						}
						else
						{
							// An equal or lower priority is dropped, so of two equal entries the
							// first listed wins.
							insert = false;

							// You can't have the same priority on the same module!
							if(mModules[i].mPriority == modules[j].mPriority)
								Debug.LogError("Two modules of the same type has the same priority: " + mModules[i].mModule.name + " and " + modules[j].mModule.name);
							break;
						}
					}
				}
				if(insert)
					modules.Add(mModules[i]);
			}
		}

		// The order follows the list, where a replacing entry lands at the end.
		UtilityEquip[] equips = new UtilityEquip[modules.Count];
		for(int i = 0; i < equips.Length; i++)
			equips[i] = modules[i].mModule;
		mWardrobe.mUtilities = equips;
	}
}
