/*
 * Reads game tuning values stored as strings in PlayerPrefs under "GV_"-prefixed keys and writes
 * them into fields of scene objects: loot lists, factories, enemy groups, enemies, weapons, weapon
 * templates and progression. Each manipulator's Handle override fetches its string, parses it into
 * the per-instance mDictionary, then converts entries with int.Parse or invariant-culture
 * float.Parse. Every parse clears mDictionary first, so its contents only last until the next
 * parse on the same component. A missing or empty key leaves the target untouched, while a
 * malformed number throws from the Parse call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

// Used with CROSS PLATFORM CLIENT
public class AnalyticsManipulator : ExternalManipulator {
	/// <summary>
	/// Only a non-empty "GV_Analytics" string is parsed, and the resulting key/value pairs are
	/// handed to StoreAnalytics as currency data.
	/// </summary>
	public override void Handle ()
	{
		string text = PlayerPrefs.GetString("GV_Analytics", string.Empty);
		
		if (!string.IsNullOrEmpty(text))
		{
			Parse("AnalyticsManipulator", text);
			StoreAnalytics.SetCurrencyData(mDictionary);
		}
	}
}

/// <summary>
/// Turns sparse "level=value" comma lists into dense per-level arrays for the loot list and both
/// factories.
/// </summary>
public class CreditManipulator : ExternalManipulator {
	public LootList mLootList;
	public WeaponFactory mWeaponFactory;
	public ArmorFactory mArmorFactory;
	
	/// <summary>
	/// The three keys are handled independently, so any subset may be present; each absent or empty
	/// one keeps the existing array.
	/// </summary>
	public override void Handle ()
	{
		string data = PlayerPrefs.HasKey("GV_LootList") ?
			PlayerPrefs.GetString("GV_LootList") : string.Empty;
		
		if (!string.IsNullOrEmpty(data)) {
			ManipulateLootList(data);
		}
		
		data = PlayerPrefs.HasKey("GV_WeaponFactoryCost") ?
			PlayerPrefs.GetString("GV_WeaponFactoryCost") : string.Empty;
		
		if (!string.IsNullOrEmpty(data)) {
			ManipulateWeaponFactory(data);
		}
		
		data = PlayerPrefs.HasKey("GV_ArmorFactoryCost") ?
			PlayerPrefs.GetString("GV_ArmorFactoryCost") : string.Empty;
		
		if (!string.IsNullOrEmpty(data)) {
			ManipulateArmorFactory(data);
		}
	}
	
	private void ManipulateLootList(string data) {
		ParseForHighest(data, "Loot List");
		int maxLevel = int.Parse(mDictionary["highest"]);
		int[] lootStats = new int[maxLevel];
		for (int i = 0; i < lootStats.Length; i++) {
			// Levels are 1-based in the data but 0-based in the array, and a missing level repeats
			// the previous value. For "1=5,3=9" highest is 3 and the array becomes [5, 5, 9]; if
			// level 1 is missing it gets 0.
			lootStats[i] = mDictionary.ContainsKey((i+1).ToString()) ? 
					int.Parse(mDictionary[(i+1).ToString()]) 
					: i == 0 ? 0 : lootStats[i-1];
		}
		
		mLootList.mLootPerStage = lootStats;
	}
	
	/// <summary>
	/// Same dense fill as the loot list, but with invariant-culture floats, so "2.5" parses
	/// regardless of device locale.
	/// </summary>
	private void ManipulateWeaponFactory(string data) {
		ParseForHighest(data, "Weapon Factory");
		int maxLevel = int.Parse(mDictionary["highest"]);
		float[] lootStats = new float[maxLevel];
		for (int i = 0; i < lootStats.Length; i++) {
			lootStats[i] = mDictionary.ContainsKey((i+1).ToString()) ? 
					float.Parse(mDictionary[(i+1).ToString()], CultureInfo.InvariantCulture)
					: i == 0 ? 0 : lootStats[i-1];
		}
		
		mWeaponFactory.mStagesToAfford = lootStats;
	}
	
	private void ManipulateArmorFactory(string data) {
		ParseForHighest(data, "Armor Factory");
		int maxLevel = int.Parse(mDictionary["highest"]);
		float[] lootStats = new float[maxLevel];
		for (int i = 0; i < lootStats.Length; i++) {
			lootStats[i] = mDictionary.ContainsKey((i+1).ToString()) ? 
					float.Parse(mDictionary[(i+1).ToString()], CultureInfo.InvariantCulture)
					: i == 0 ? 0 : lootStats[i-1];
		}
		
		mArmorFactory.mStagesToAfford = lootStats;
	}
	
	private void ParseForHighest(string data, string name) {
		// Newlines are removed before splitting on commas, so entries may span lines; empty
		// pieces, such as the one after a trailing comma, are skipped.
		string[] split = data.Replace("\n", string.Empty).Trim().Split(new char[] {','});
		mDictionary.Clear();
		string[] entry;
		int max = 0;
		
		for (int i = 0; i < split.Length; i++) {
			if (split[i] == string.Empty) {
				continue;
			}
			entry = split[i].Split(new char[] {'='});
			if (entry.Length != 2) {
				Debug.Log(Time.frameCount + ": Received incorrect data in " + name + ": " + split[i]);
			} else {
				// Keys must be integers because each one is also parsed to track the maximum. Keys
				// are not trimmed here, and a repeated key makes Dictionary.Add throw.
				mDictionary.Add(entry[0], entry[1]);
				if (int.Parse(entry[0]) > max) {
					max = int.Parse(entry[0]);
				}
			}
		}
		// The maximum is stored under "highest" so the callers can size their arrays; with no
		// valid entries it is 0 and the array is empty.
		mDictionary.Add("highest", max.ToString());
	}
}


/// <summary>
/// Rebuilds EnemyManager's groups from "name{key=value,...};name{...}" text.
/// </summary>
public class EnemyManagerManipulator : ExternalManipulator {
	public EnemyManager mEnemyManager;
	
	public override void Handle ()
	{
		string data = PlayerPrefs.HasKey("GV_EnemyManager") ? 
			PlayerPrefs.GetString("GV_EnemyManager") : string.Empty;
		
		if (string.IsNullOrEmpty(data)) {
			return;
		}
		
		string[] split = data.Split(new char[] {';'});
		// A trailing ';' leaves an empty last piece that is not counted, so "a{...};b{...};"
		// yields two groups.
		EnemyManagementGroup[] groups = new EnemyManagementGroup[split.Length - (split[split.Length-1] == string.Empty ? 1:0)];
		string[] split2;
		for (int i = 0; i < groups.Length; i++) {
			
			// Dropping '}' and splitting on '{' leaves the group name in split2[0] and its comma
			// list in split2[1].
			split2 = split[i].Replace("}", string.Empty).Split(new char[] {'{'});
			groups[i] = ManagerParse(split2[0], split2[1]);
		}
		
		mEnemyManager.mEnemies = groups;
	}

	/// <summary>
	/// Collects level, enemyN and ratioN entries with trimmed keys and values; the highest N among
	/// keys containing "enemy" sets the slot count.
	/// </summary>
	private EnemyManagementGroup ManagerParse(string name, string data) {
		string[] split = data.Replace("\n", string.Empty).Trim().Split(new char[] {','});
		mDictionary.Clear();
		string[] entry;
		int highestIndex = 0;
		int newIndex;
		for (int i = 0; i < split.Length; i++) {
			if (string.IsNullOrEmpty(split[i])) {
				continue;
			}
			entry = split[i].Split(new char[] {'='});
			if (entry.Length != 2) {
				Debug.Log(Time.frameCount + ": Received incorrect data in EnemyManager-group " + name + ": " + split[i]);
			} else {
				mDictionary.Add(entry[0].Trim(), entry[1].Trim());
				if (entry[0].Contains("enemy")) {
					newIndex = int.Parse(entry[0].Replace("enemy", string.Empty).Trim());
					if (newIndex > highestIndex) {
						highestIndex = newIndex;
					}
				}
			}
		}
		
		
		EnemyManagementGroup group = new EnemyManagementGroup();
		// Slots run from 0 to the highest N, so "enemy0" and "enemy2" give three slots. A slot
		// without an enemyN entry gets prefab index 0, one without ratioN gets ratio 1.0, and
		// level defaults to 0.
		group.mPrefabIndexes = new int[highestIndex+1];
		group.mEnemyRatios = new float[group.mPrefabIndexes.Length];
		group.mLevel = mDictionary.ContainsKey("level") ?
			int.Parse(mDictionary["level"])
			: 0;
		
		for (int i = 0; i < group.mPrefabIndexes.Length; i++) {
			group.mPrefabIndexes[i] = mDictionary.ContainsKey("enemy" + i.ToString()) ?
				ParseEnemyName(mDictionary["enemy" + i.ToString()])
				: 0;
			group.mEnemyRatios[i] = mDictionary.ContainsKey("ratio" + i.ToString()) ? 
				float.Parse(mDictionary["ratio" + i.ToString()], CultureInfo.InvariantCulture)
				: 1.0f;
		}
		
		return group;
	}
	
	/// <summary>
	/// Maps the prefab name strings to fixed indexes; any unlisted name falls back to index 0, the
	/// same as a missing entry.
	/// </summary>
	private int ParseEnemyName(string name) {
		switch (name) {
			case "en_gs_small":
				return 0;
			case "en_gs_medium":
				return 1;
			case "en_gs_large":
				return 2;
			case "en_gs_small_elite":
				return 3;
			case "en_gs_medium_elite":
				return 4;
			case "en_gs_large_elite":
				return 5;
			case "en_gs_shieldship":
				return 6;
			case "en_kk_banshee":
				return 7;
			default:
				return 0;
		}
	}
}

/// <summary>
/// For each enemy, reads "GV_" plus its object name and overrides HP and Speed when they are given.
/// </summary>
public class EnemyManipulator : ExternalManipulator {
	public Enemy[] mEnemies;
	
	public override void Handle ()
	{
		string data;
		
		for (int i = 0; i < mEnemies.Length; i++) {
			data = GetData(mEnemies[i].name);
			
			if (!string.IsNullOrEmpty(data)) {
				Manipulate(mEnemies[i], data);
			}
		}
	}
	
	private void Manipulate(Enemy enemy, string data) {
		Parse(enemy.name, data);
		
		if (mDictionary.ContainsKey("HP")) {
			enemy.mHP = float.Parse(mDictionary["HP"], CultureInfo.InvariantCulture);
		}
		if (mDictionary.ContainsKey("Speed")) {
			enemy.mSpeed = float.Parse(mDictionary["Speed"], CultureInfo.InvariantCulture);
		}
	}
}

/// <summary>
/// Base component: Handle does nothing unless overridden, and the helpers below share mDictionary.
/// </summary>
public class ExternalManipulator : MonoBehaviour {
	
	protected Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	
	public virtual void Handle() {}
	
	/// <summary>
	/// Spaces are removed from the name to form the key, so an object named "Big Ship" reads
	/// "GV_BigShip"; a missing key gives an empty string.
	/// </summary>
	protected string GetData(string name) {
		return PlayerPrefs.HasKey("GV_" + name.Replace(" ", string.Empty)) ? 
			PlayerPrefs.GetString("GV_" + name.Replace(" ", string.Empty)) : string.Empty;
	}
	
	/// <summary>
	/// Expects one "key = value" per line. Lines without '=' are logged and skipped, and text after
	/// a second '=' is dropped because only the first two parts are kept. Keys and values are
	/// trimmed, and a duplicate key throws.
	/// </summary>
	protected void Parse(string name, string data) {
		string[] split = data.Trim().Split(new char[] {'\n'});
		mDictionary.Clear();
		string[] entry;
		
		for (int i = 0; i < split.Length; i++) {
			entry = split[i].Split(new char[] {'='});
			if (entry.Length < 2) {
				Debug.Log(Time.frameCount + ": Received incorrect data in GameVar " + name + ": " + split[i]);
			} else {
				mDictionary.Add(entry[0].Trim(), entry[1].Trim());
			}
		}
	}
}

/// <summary>
/// Reads a comma list of floats into Progression.mStagesToLevel, one value per level.
/// </summary>
public class ProgressionManipulator : ExternalManipulator {
	public Progression mProgression;
	
	public override void Handle ()
	{
		string data = PlayerPrefs.HasKey("GV_Progression") ? 
			PlayerPrefs.GetString("GV_Progression") : string.Empty;
		
		if (!string.IsNullOrEmpty(data)) {
			Manipulate(data);
		}
	}
	
	private void Manipulate(string data) {
		string[] split = data.Replace("\n", string.Empty).Split(new char[] {','});
		
		for (int i = 0; i < split.Length; i++) {
			split[i] = split[i].Trim();
		}
		
		// Only a final empty entry is dropped, so "1, 2.5, 4," gives [1, 2.5, 4]; an empty entry
		// anywhere else makes float.Parse throw.
		float[] stagesToLevel = new float[split.Length-(split[split.Length-1] == string.Empty ? 1 : 0)];
		
		for (int i = 0; i < stagesToLevel.Length; i++) {
			stagesToLevel[i] = float.Parse(split[i], CultureInfo.InvariantCulture);
		}
		
		mProgression.mStagesToLevel = stagesToLevel;
	}
}

public class WeaponManipulator : ExternalManipulator {
	public Weapon[] mWeapons;
	
	public override void Handle ()
	{
		string data;
		
		for (int i = 0; i < mWeapons.Length; i++) {
			data = GetData(mWeapons[i].name);
			
			if (!string.IsNullOrEmpty(data)) {
				Manipulate(mWeapons[i], data);
			}
		}
	}
	
	/// <summary>
	/// Each recognised key overrides one field: "LifeLength" sets mLifeTime, and RevealLevel is
	/// parsed as an integer.
	/// </summary>
	private void Manipulate(Weapon weapon, string data) {
		Parse(weapon.name, data);
		
		if (mDictionary.ContainsKey("RevealLevel")) {
			weapon.mRevealLevel = int.Parse(mDictionary["RevealLevel"]);
		}
		if (mDictionary.ContainsKey("Cooldown")) {
			weapon.mCooldown = float.Parse(mDictionary["Cooldown"], CultureInfo.InvariantCulture);
		}
		if (mDictionary.ContainsKey("LifeLength")) {
			weapon.mLifeTime = float.Parse(mDictionary["LifeLength"], CultureInfo.InvariantCulture);
		}
		if (mDictionary.ContainsKey("Damage")) {
			weapon.mDamage = float.Parse(mDictionary["Damage"], CultureInfo.InvariantCulture);
		}
	}
}

public class WeaponTemplateManipulator : ExternalManipulator {
	public WeaponTemplate[] mTemplates;
	
	public override void Handle ()
	{
		string data;
		
		for (int i = 0; i < mTemplates.Length; i++) {
			data = GetData(mTemplates[i].name);
			
			if (!string.IsNullOrEmpty(data)) {
				Manipulate(mTemplates[i], data);
			}
		}
	}
	
	/// <summary>
	/// MinLevel is parsed as an integer and the DPS and fire-rate bounds as invariant-culture
	/// floats; absent keys leave the template as it is.
	/// </summary>
	private void Manipulate(WeaponTemplate template, string data) {
		Parse(template.name, data);
		
		if (mDictionary.ContainsKey("MinDPS")) {
			template.mMinDPS = float.Parse(mDictionary["MinDPS"], CultureInfo.InvariantCulture);
		}
		if (mDictionary.ContainsKey("MaxDPS")) {
			template.mMaxDPS = float.Parse(mDictionary["MaxDPS"], CultureInfo.InvariantCulture);
		}
		if (mDictionary.ContainsKey("MinFireRate")) {
			template.mMinFireRate = float.Parse(mDictionary["MinFireRate"], CultureInfo.InvariantCulture);
		}
		if (mDictionary.ContainsKey("MaxFireRate")) {
			template.mMaxFireRate = float.Parse(mDictionary["MaxFireRate"], CultureInfo.InvariantCulture);
		}
		if (mDictionary.ContainsKey("MinLevel")) {
			template.mMinLevel = int.Parse(mDictionary["MinLevel"]);
		}
	}
}
