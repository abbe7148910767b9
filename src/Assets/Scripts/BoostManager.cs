/*
 * Keeps per-kind counts of remaining boosts in PlayerPrefs, in slot 0 for credit, 1 for experience
 * and 2 for jetpack. Adding a boost raises the matching count; Game raises both the credit and the
 * experience counts. Reduce spends one of each positive count, saves it, and queues a popup when a
 * count runs out. The multiplier and cost getters return 0 until Awake has loaded the counts and
 * set Local.
 */
using UnityEngine;

public class BoostManager : MonoBehaviour
{
	public float mCreditBoost = 0.5f, mExpBoost = 0.5f, mGameBoost = 0.5f;
	public float mCreditBoostCost = 1, mExpBoostCost = 1, mGameBoostCost = 1, mJetpackBoostCost = 1;
	public int mCreditBoostAmount = 10, mExpBoostAmount = 10, mGameBoostAmount = 15, mJetpackBoostAmount = 10;
	public string mCreditDescription, mExpDescription, mGameDescription, mJetpackDescription;

	static BoostManager Local;
	/// <summary>
	/// Null until Awake runs; the getters check for this, but AddBoost and Reduce do not.
	/// </summary>
	static int[] mBoosts;

	void Awake()
	{
		Local = this;

		mBoosts = new int[3];
		mBoosts[0] = PlayerPrefs.GetInt("BoostCount_Credit", 0);
		mBoosts[1] = PlayerPrefs.GetInt("BoostCount_Exp", 0);
		mBoosts[2] = PlayerPrefs.GetInt("BoostCount_Jetpack", 0);
	}

	public static void AddBoost(BoostType boostType)
	{
		switch (boostType)
		{
			// Game has no slot of its own; it adds mGameBoostAmount to both the credit and the
			// experience counts.
			case BoostType.Game :
				mBoosts[0] += Local.mGameBoostAmount;
				PlayerPrefs.SetInt("BoostCount_Credit", mBoosts[0]);
				mBoosts[1] += Local.mGameBoostAmount;
				PlayerPrefs.SetInt("BoostCount_Exp", mBoosts[1]);
			break;

			case BoostType.Credit :
				mBoosts[0] += Local.mCreditBoostAmount;
				PlayerPrefs.SetInt("BoostCount_Credit", mBoosts[0]);
			break;

			case BoostType.Exp :
				mBoosts[1] += Local.mExpBoostAmount;
				PlayerPrefs.SetInt("BoostCount_Exp", mBoosts[1]);
			break;

			case BoostType.Jetpack :
				mBoosts[2] += Local.mJetpackBoostAmount;
				PlayerPrefs.SetInt("BoostCount_Jetpack", mBoosts[2]);
			break;
		}
	}
	public static int GetAmount(BoostType boostType)
	{
		// -1 means either that Awake has not run or that Game was asked for, since Game has no
		// count of its own.
		if (mBoosts == null) return -1;
		if (boostType == BoostType.Game) return -1;
		return mBoosts[(int)boostType];
	}

	public static void Reduce()
	{
		for (int i = 0; i < mBoosts.Length; i++)
		{
			if (mBoosts[i] > 0)
			{
				//Exp boosters do not get used on boss stages
				if (i == 1 && (Progression.ReadyForBoss || Progression.Level == Progression.LevelCap || GUIAccess.WasBoss)) continue;

				// Every positive count except a skipped experience one drops by one per call, and
				// the new value is written straight back to PlayerPrefs.
				mBoosts[i]--;
				if (mBoosts[i] < 0) mBoosts[i] = 0;

				if (i == 0)					PlayerPrefs.SetInt("BoostCount_Credit",		 mBoosts[0]);
				else if (i == 1)			PlayerPrefs.SetInt("BoostCount_Exp",		 mBoosts[1]);
				else if (i == 2)			PlayerPrefs.SetInt("BoostCount_Jetpack",	 mBoosts[2]);

				// The popup fires on the call that brings a count to zero.
				if (mBoosts[i] < 1)
					switch (i)
				{
					case 0:		EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_2, "You have run out of Credit Boosters!");		break;
					case 1:		EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_2, "You have run out of Experience Boosters!");	break;
					case 2:		EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_2, "You have run out of Jetpack Boosters!");	break;
				}
			}
		}
	}
	/// <summary>
	/// Returns the bonus fraction (0.5 by default) while any credit boost remains, and 0 otherwise.
	/// </summary>
	public static float CreditMultiplier()	{ return mBoosts == null || Local == null ? 0 : mBoosts[0] > 0 ? Local.mCreditBoost	: 0; }
	public static float ExpMultiplier()		{ return mBoosts == null || Local == null ? 0 : mBoosts[1] > 0 ? Local.mExpBoost	: 0; }
	/// <summary>
	/// Always returns 1, whatever the boost counts.
	/// </summary>
	public static float HPMultiplier()		{ return 1; }

	public static float CreditCost()	{ return mBoosts == null || Local == null ? 0 : Local.mCreditBoostCost; }
	public static float ExpCost()		{ return mBoosts == null || Local == null ? 0 : Local.mExpBoostCost; }
	public static float JetpackCost()	{ return mBoosts == null || Local == null ? 0 : Local.mJetpackBoostCost; }
	public static float GameCost()		{ return mBoosts == null || Local == null ? 0 : Local.mGameBoostCost; }
	public static float Cost(BoostType type)
	{
		switch (type)
		{
			case BoostType.Credit		:	return CreditCost();
			case BoostType.Exp			:	return ExpCost();
			case BoostType.Jetpack		:	return JetpackCost();
			case BoostType.Game			:	return GameCost();
		}
		return 0;
	}
	public static string GetDescription(BoostType type)
	{
		switch (type)
		{
			case BoostType.Credit			:	return Local.mCreditDescription;
			case BoostType.Exp				:	return Local.mExpDescription;
			case BoostType.Jetpack			:	return Local.mJetpackDescription;
			case BoostType.Game				:	return Local.mGameDescription;
		}
		// Fallback text for a type none of the cases match.
		return "I don't know.";
	}
}
