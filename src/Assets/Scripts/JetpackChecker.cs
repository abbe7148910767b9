using UnityEngine;

public class JetpackChecker : MonoBehaviour
{
	
	public string level10JetpackPref;
	public string upgradeJetpackPref;
	public string rank01pref;
	public string rank02pref;
	public string rank03pref;
	public string rank04pref;
	
	static JetpackChecker Local;
	
	void Awake ()
	{
		Local = this;
	}
	
	public static void CheckJetpacks()
	{
		// Check if any of the jetpack prefs have been achieved - these prefs emulate how we are unlocking things
		int jetpackCount = 0;
		if (BoostManager.GetAmount(BoostType.Jetpack) > 0)
			jetpackCount += 1;
		
		// If the level 10 unlock has been purchased, it is considered a jetpack
		if (PlayerPrefs.GetInt(Local.level10JetpackPref,0) > 0)
			jetpackCount += 1;
		
		// If the level 17 unlock has been purchased, it is considered a jetpack
		jetpackCount += PlayerPrefs.GetInt(Local.upgradeJetpackPref,0);

		// Reset all of the ranks, because we're going to reset them based on this count
		PlayerPrefs.SetInt(Local.rank01pref,0);
		PlayerPrefs.SetInt(Local.rank02pref,0);
		PlayerPrefs.SetInt(Local.rank03pref,0);
		PlayerPrefs.SetInt(Local.rank04pref,0);
		
		// Now set the ranking ONLY for the appropriate count
		switch(jetpackCount){
		case 1:
			PlayerPrefs.SetInt(Local.rank01pref,1);
			break;
		case 2:
			PlayerPrefs.SetInt(Local.rank02pref,1);
			break;
		case 3:
			PlayerPrefs.SetInt(Local.rank03pref,1);
			break;
		}
		
		// There is no fourth rank unless you have discovered all of the jetpacks
		if (jetpackCount >= 4)
			PlayerPrefs.SetInt(Local.rank04pref,1);
	}
}
