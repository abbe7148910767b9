/*
 * Tests that game variables served by the host retune gameplay values once the welcome popup is
 * dismissed and the engine runs 150 frames. Each test checks the stored prefs, the progression
 * stages, a weapon's cooldown or an analytics event.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class TuningTest : GameTest
{
	[Fact]
	public void GameVarsRetuneTheProgression()
	{
		Playtomic_GameVars.ValuesForHost = new Dictionary<string, string> { { "Progression", "2, 4, 8," } };
		Boot();
		MainScene.Tap("OKButton"); // the welcome popup holds the game's time
		Engine.Run(150);
		Assert.Equal("2, 4, 8,", PlayerPrefs.GetString("GV_Progression"));
		Assert.Equal(new float[] { 2, 4, 8 }, ((Progression)Object.FindObjectOfType(typeof(Progression))).mStagesToLevel);
	}

	[Fact]
	public void WithoutGameVarsTheDesignersValuesStay()
	{
		Boot();
		MainScene.Tap("OKButton");
		Engine.Run(150);
		// With no host values, nothing is stored under the GV_ prefix and the scene's own stages
		// remain.
		Assert.False(PlayerPrefs.HasKey("GV_Progression"));
		Assert.Equal(new float[] { 1, 2, 3, 5, 7, 9 }, ((Progression)Object.FindObjectOfType(typeof(Progression))).mStagesToLevel);
	}

	static Progression Levels() { return (Progression)Object.FindObjectOfType(typeof(Progression)); }

	[Fact]
	public void AMalformedGameVarLeavesTheOthersToApplyAndALaterLoadAppliesAgain()
	{
		Boot();
		Weapon weapon = ((ExternalVars)Object.FindObjectOfType(typeof(ExternalVars))).GetComponent<WeaponManipulator>().mWeapons[0];
		// The weapon's entry is keyed by its name with the spaces removed, next to a progression
		// list that holds a non-number.
		Playtomic_GameVars.ValuesForHost = new Dictionary<string, string> { { "Progression", "2, x," }, { weapon.name.Replace(" ", ""), "Cooldown=0.25" } };
		MainScene.Tap("OKButton");
		Engine.Run(150);
		Assert.Equal(0.25f, weapon.mCooldown);
		// The bad list is rejected as a whole, while the weapon entry still applies.
		Assert.Equal(new float[] { 1, 2, 3, 5, 7, 9 }, Levels().mStagesToLevel);

		Playtomic_GameVars.ValuesForHost["Progression"] = "2, 4,";
		// A forced reload re-reads the edited host values, so the corrected list now applies.
		ExternalVars.ForceLoad();
		Engine.Run(150);
		Assert.Equal(new float[] { 2, 4 }, Levels().mStagesToLevel);
	}

	[Fact]
	public void GameVarsReadDotDecimalsOnAPhoneThatWritesCommas()
	{
		Playtomic_GameVars.ValuesForHost = new Dictionary<string, string> { { "Progression", "1.5, 3," }, { "Analytics", "TierOnePurchase=2.49" } };
		Boot();
		MainScene.Tap("OKButton");
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The frames run under a culture that writes decimal commas. The finally block restores
		// the original culture so that later code and tests are unaffected.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { Engine.Run(150); }
		finally { CultureInfo.CurrentCulture = culture; }
		Assert.Equal(new float[] { 1.5f, 3 }, Levels().mStagesToLevel);
		StoreAnalytics.ReportCurrencyPurchase(true, 20);	// the price that a bought pack of 20 Spacebucks reports
		// The expected price is built after the culture is restored, so it reads 2.49.
		Assert.Contains("buy_in IAP Spacebucks 20 " + 2.49 + " USD", SwrveComponent.EventsForHost);
	}
}
